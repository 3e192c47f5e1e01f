/*
 * Prepares a preview for a staging table definition. It returns a tuple of the preview table id, a
 * total row count that may be null, and a flag telling whether the preview is complete.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IPreviewPreparer
    {
        (ITableId previewTableId, long? totalRows, bool complete) PreparePreview(IStagingTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, PreparePreviewOptions options, CancellationToken cancellationToken);
    }
}
