using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// What a loader's staging table is materialized into (its table id) and from (the summary of the
    /// settings, stored beside the table to tell whether it is stale).
    /// </summary>
    public interface IStagingTableMaterializationDefinition
    {
        IStagingTableMaterializationSettingSummary StagingTableSettingSummary { get; }

        ISourceMaterializedTableId StagingTableId { get; }
    }
}
