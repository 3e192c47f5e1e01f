namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of the settings of one calculated column.
    /// </summary>
    public interface ICalculationSettingSummary
    {
    }
}
