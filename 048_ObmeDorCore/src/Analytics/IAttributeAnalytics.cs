using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// Values are numbered implicitly, so inserting a member shifts every later value. Names also reach
/// localization and the JavaScript UI.
/// </summary>
[LocalizableEnum(typeof(ReportingTypeText))]
[JavaScriptEnum("ObmeDor.UI.Pipeline.Analytics")]
public enum ReportingType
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
  /// <summary>
  /// The geographic and address types start here, after the calendar and fiscal date types.
  /// </summary>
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
  // Another version's reporting types, appended (no value renumbered); read by 049's attribute generators
  // (a value column, the key attribute's type). Its Month/Year/Quarter/Week/WeekDay/QuarterMonth are
  // Months/Years/Quarters/Weeks/DayOfWeek/MonthOfQuarter above.
  Value,
  CalendarDateTimeStructure,
  DateTime,
  Time,
  Day,
  DayMonth,
  Minute,
  // Another version's calendar reporting types, appended (read by 048's calendar hierarchy level rule; its Month/
  // Year/Quarter/WeekNumber are Months/Years/Quarters/Weeks above).
  MonthName,
  QuarterName,
  DateString,
  TimeString,
  DateKey
}

[LocalizableEnum(typeof(AttributeDisplayTypeText))]
[JavaScriptEnum("ObmeDor.UI.Pipeline.Analytics")]
public enum AttributeDisplayType
{
  Attribute,
  Level,
  Hierarchy,
  MemberProperty,
  ParentChildHierarchy,
  Drillthrough,
  // Another version's kinds, appended: set by 049's attribute generator on the attributes of a natural
  // hierarchy (its levels; the structure attribute, not hierarchy-ordered).
  NaturalHierarchyLevel,
  NaturalHierarchyStructure
}

[LocalizableEnum(typeof(OrderByText))]
[JavaScriptEnum("ObmeDor.UI.Pipeline.Analytics")]
public enum OrderBy
{
  Key,
  Name
}

/// <summary>
/// Storage mode reported by ICubeConfiguration.
/// </summary>
public enum StorageMode
{
  Molap,
  Rolap  
}

/// <summary>
/// Attribute settings for one column. Column references are ILocalColumnReference values.
/// </summary>
public interface IAttributeAnalytics
{
  #region Attributes
  ReportingType ReportingType { get; set; }
  AttributeDisplayType AttributeDisplayType { get; set; }
  /// <summary>
  /// LinkTemplate names a parameter, and CustomLinkTemplate holds a literal template string.
  /// </summary>
  ParameterName LinkTemplate { get; set; }
  string CustomLinkTemplate { get; set; }

  bool Enabled { get; set; }

  #region OLAP Properties
  // The Dimension Attribute Column for the Dimension Attribute's display (Member Caption)
  ILocalColumnReference NameColumn { get; set; }

  // Sort the caption by key or by name
  OrderBy OrderBy { get; set; }

  // Sort the caption by this attribute
  ILocalColumnReference OrderByAttribute { get; set; }

  // The Dimension Attribute this Member Property is a property of.
  ILocalColumnReference PropertyOf { get; set; }

  /// <summary>
  /// Gets the additional key columns for the attribute.
  /// </summary>
  IReadOnlyList<ILocalColumnReference> AdditionalKeyColumns { get; }

  /// <summary>
  /// Adds the additional key column for the attribute.
  /// </summary>
  void AddAdditionalKeyColumn(ILocalColumnReference column);

  /// <summary>
  /// Removes the additional key column for the attribute.
  /// </summary>
  void RemoveAdditionalKeyColumn(ColumnId columnId);

  /// <summary>
  /// Removes all additional key columns for the attribute.
  /// </summary>
  void ClearAdditionalKeyColumns();
  #endregion

  #region Link
  /// <summary>
  /// Tokens for replacement in the link format to columns providing replacement values.
  /// </summary>
  IReadOnlyDictionary<string, ILocalColumnReference> LinkFormatAttributes { get; }

  /// <summary>
  /// Sets new link format attributes.
  /// </summary>
  void SetLinkFormatAttributes(
    IEnumerable<(string tokenName, ILocalColumnReference column)> attributes);

  /// <summary>
  /// Sets a link format attribute
  /// </summary>
  void SetLinkFormat(string tokenName, ILocalColumnReference column);
  #endregion
  #endregion

  #region Operations
  /// <summary>
  /// Copies settings from another attribute's analytics.
  /// </summary>
  void CopyFrom(IAttributeAnalytics other);
  /// <summary>
  /// Overrides need both the pipeline and the source schema to resolve the columns they refer to.
  /// </summary>
  void CopyFrom(
    AttributeAnalyticsOverrides other,
    IPipelineTableSchema pipelineSchema,
    IPipelineTableSchema sourceSchema);
  #endregion
}
