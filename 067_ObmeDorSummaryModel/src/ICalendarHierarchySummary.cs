namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one hierarchy of a date calendar.
    /// </summary>
    public interface ICalendarHierarchySummary
    {
    }
}
