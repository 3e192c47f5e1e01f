namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of a pipeline loader's settings; each loader kind has its own summary record.
    /// </summary>
    public interface ILoaderSettingSummary
    {
    }
}
