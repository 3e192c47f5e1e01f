namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one warehouse transform of a step; each transform kind has its own summary record.
    /// </summary>
    public interface IWarehouseTransformSettingSummary
    {
    }
}
