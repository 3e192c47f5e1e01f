namespace ObmeDor.CubeModel;

/// <summary>
/// How a dimension attribute is shown in the cube (the cube generator maps it to usage and
/// visibility; role rules look for the parent-child parent and the security attribute).
/// </summary>
public enum AttributeDisplayType
{
    Regular,
    Calculated,
    Translated,
    Disabled,
    DimensionKey,
    PCHierarchyParent,
    Security,
    // The analytics display types (ObmeDor.Core.Analytics.AttributeDisplayType), by the same names: 049's key
    // attribute generator converts one into the other by member name ("the two enums must stay aligned").
    Attribute,
    Level,
    Hierarchy,
    MemberProperty,
    ParentChildHierarchy,
    Drillthrough,
    // Set by 049's generators: attributes of a natural hierarchy (its levels, and the structure attribute, not
    // hierarchy-ordered), the lite-mode key attribute, and attributes that don't count as visible.
    NaturalHierarchyLevel,
    NaturalHierarchyStructure,
    TextBox,
    NotVisible,
    NotSorted
}

/// <summary>
/// Whether members of an attribute are ordered by key or by name.
/// </summary>
public enum OrderBy
{
    Key,
    Name
}

/// <summary>
/// The kind of a cube dimension (regular or date).
/// </summary>
public enum AnalyticsDimensionType
{
    Regular,
    Date
}

/// <summary>
/// The attribute type written to the cube. The modeller's reporting types convert to it by name,
/// so it has the same members.
/// </summary>
public enum AttributeType
{
    Regular,
    Date,
    DayOfMonth,
    DayOfQuarter,
    DayOfWeek,
    DayOfYear,
    FiscalDate,
    FiscalDayOfMonth,
    FiscalDayOfQuarter,
    FiscalDayOfWeek,
    FiscalDayOfYear,
    FiscalHalfYears,
    FiscalHalfYearOfYear,
    FiscalMonths,
    FiscalMonthOfQuarter,
    FiscalMonthOfYear,
    FiscalQuarters,
    FiscalQuarterOfYear,
    FiscalWeeks,
    FiscalWeekOfYear,
    FiscalYears,
    HalfYears,
    HalfYearOfYear,
    Months,
    MonthOfQuarter,
    MonthOfYear,
    Quarters,
    QuarterOfYear,
    WeekOfYear,
    Weeks,
    Years,
    GeoCentroidX,
    GeoCentroidY,
    Address,
    AddressZip,
    City,
    County,
    StateOrProvince,
    Country,
    Company,
    Link,
    // Another version's attribute types, appended: set by 049's key attribute generator (its General, MonthYear,
    // Year, Week, Month, WeekDay, Quarter, QuarterMonth are Regular, Months, Years, Weeks, MonthOfYear, DayOfWeek,
    // Quarters, MonthOfQuarter above); Value and DayMonth are the appended reporting types converted by name.
    Key,
    DateTime,
    Time,
    Day,
    Minute,
    Value,
    DayMonth,
    // Appended: the attribute type 065's TestCubeCreator gives its test attribute.
    Other
}
