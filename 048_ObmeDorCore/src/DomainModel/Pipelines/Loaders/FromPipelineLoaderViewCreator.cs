using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Creates a from-pipeline loader's staging view (written from its callers, the from-pipeline publisher and preview
/// populator, and the from-data-source-table siblings; no file was in the tree): the loader's staging columns (the
/// selected columns of the source pipeline, by their warehouse names) read from the source pipeline's table. The
/// published view is stored as the pipeline's published view; both are added to their context.
/// </summary>
public class FromPipelineLoaderViewCreator : IFromPipelineLoaderViewCreator
{
    public void CreatePublishView(IPipeline<IFromPipelineLoader> pipeline, IWarehouseOperationContext warehouseContext,
        IProcessingContext context, IWarehouseTableId fromTableId, ILogger logger, CancellationToken cancellationToken)
    {
        warehouseContext.CreateAndStorePublishedView(context.StagingTable, SelectQuery(pipeline.Loader, fromTableId), pipeline, logger, cancellationToken);
        context.AddView(context.StagingTable);
    }

    public void CreatePreviewView(IFromPipelineLoader loader, IWarehouseCommandExecutor executor, IPreviewContext context,
        PreviewTempWarehouseTableId fromTableId, ILogger logger, CancellationToken cancellationToken)
    {
        executor.CreateViewForPreview(context.StagingTable, SelectQuery(loader, fromTableId), logger, cancellationToken);
        context.AddView(context.StagingTable);
    }

    private static QSelect SelectQuery(IFromPipelineLoader loader, ITableId fromTableId)
    {
        var fromTable = new QTable(fromTableId);
        var select = new QSelect(fromTable);
        select.AddColumns(loader.StagingSchema.Columns.Select(c => new QColumn(c.Name.Database) { Table = fromTable }));
        return select;
    }
}
