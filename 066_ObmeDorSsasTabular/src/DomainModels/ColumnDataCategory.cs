/*
 * Names the kinds of data a column may hold: date and fiscal-date parts, then geographic values
 * and a company value, with implicit integer values.
 */
namespace ObmeDor.Ssas.Tabular.DomainModels {
    public enum ColumnDataCategory {
        /// <summary>
        /// Regular is 0 and so the default; members count up in order, Company being 39, so
        /// inserting one shifts every later value.
        /// </summary>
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
        Company
    }
}
