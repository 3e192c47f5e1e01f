/*
 * Fills a preview for a staging table definition using a table repository, materializer
 * operations, last migration times, preview settings and a logger, all supplied by the caller. It
 * returns a nullable total row count and a completeness flag. Unlike IPreviewPreparer, it returns
 * no table id.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IPreviewTablePreparer
    {
        (long? totalRows, bool complete) PreparePreview(IStagingTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, ITableRepository tableRepository, IPreviewMaterializerOperations materializerOperations, ILastMigrationTimes lastMigrationTimes, PreviewSettings previewSettings, ILogger logger, CancellationToken cancellationToken);
    }
}
