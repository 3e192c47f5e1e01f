namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of the settings a staging table was materialized with; compared with the stored one to tell whether the table is stale.
    /// </summary>
    public interface IStagingTableMaterializationSettingSummary
    {
    }
}
