namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one side of a filter clause (a column, a literal or a parameter).
    /// </summary>
    public interface IClauseExpressionSettingSummary
    {
    }
}
