namespace ObmeDor.MigrationAssistant.CubeXpress
{
    /// <summary>
    /// How a CubeXpress fiscal calendar lays its weeks into months and years, as the cube settings XML names it
    /// (by member name). Members from the modeller's CubeXpress calendar converter, their only reader.
    /// </summary>
    public enum WeekPattern
    {
        RestOfCalendarAfterFirstDayOfTheYear,
        SevenDayPeriodsStartingOnFirstDayOfTheYear,
        FirstFourWeeksAreInFirstMonth,
        SecondFourWeeksAreInFirstMonth,
        FirstFiveWeeksAreInFirstMonth,
        LastThreeWeeksHaveThirteenWeeks
    }
}
