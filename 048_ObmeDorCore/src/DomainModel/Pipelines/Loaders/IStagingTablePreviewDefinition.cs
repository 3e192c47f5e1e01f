/*
 * Adds the source preview table id and the schema the preview uses to a staging table definition.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IStagingTablePreviewDefinition : IStagingTableDefinition
    {
        ISourceMaterializedPreviewTableId SourcePreviewTableId { get; }

        IPipelineTableSchema PreviewSchema { get; }
    }
}
