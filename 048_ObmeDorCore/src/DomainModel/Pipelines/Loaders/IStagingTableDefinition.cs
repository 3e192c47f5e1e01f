/*
 * Describes a staging table by a non-null settings summary and a staging table id, which carries
 * no nullability mark.
 */
using JetBrains.Annotations;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IStagingTableDefinition
    {
        [NotNull]
        IStagingTableMaterializationSettingSummary StagingTableSettingSummary { get; }
        
        ISourceMaterializedTableId StagingTableId { get; }
    }
}
