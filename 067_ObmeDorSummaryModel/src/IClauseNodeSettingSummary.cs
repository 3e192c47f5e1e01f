namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of one node of a filter tree: a clause or a group of clauses.
    /// </summary>
    public interface IClauseNodeSettingSummary
    {
    }
}
