namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// An output column of a REST transform: its column id and its database name.
    /// </summary>
    public record RestOutputColumnSummary(string OutputColumnId, string Name);
}
