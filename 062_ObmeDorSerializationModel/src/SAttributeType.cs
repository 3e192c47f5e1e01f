/*
 * Classifies an attribute with 41 members: calendar and fiscal date parts, two geographic centroid
 * coordinates, address parts, and Regular, Company and Link. Values are implicit by position, from
 * Regular at 0 through Years at 30 and GeoCentroidX at 31 to Link at 40. Inserting a member in the
 * middle renumbers every later one.
 */
namespace ObmeDor.SerializationModel
{
    public enum SAttributeType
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
        Link
    }
}
