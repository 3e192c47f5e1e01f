namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one column mapping of a union step.
    /// </summary>
    public interface IUnionMappingSettingSummary
    {
    }
}
