namespace ObmeDor.MigrationAssistant.CubeXpress
{
    /// <summary>
    /// Which calendar year names a CubeXpress fiscal year that spans two, as the cube settings XML names it (by
    /// member name). Members from the modeller's CubeXpress calendar converter, their only reader.
    /// </summary>
    public enum YearNamingConvention
    {
        HighestNumberedCalendarYear,
        LowestNumberedCalendarYear,
        CalendarYearWithMostDays
    }
}
