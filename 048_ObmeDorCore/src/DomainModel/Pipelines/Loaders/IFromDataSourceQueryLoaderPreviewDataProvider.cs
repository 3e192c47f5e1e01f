/*
 * Declares how to read preview rows for a query-based source loader as a streamed table.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceQueryLoaderPreviewDataProvider
{
    /// <summary>
    /// Returns an IStreamDataTable for the pipeline's loader, shaped by the preview definition and
    /// context. The warehouse timestamp, logger and token are handed to the implementation.
    /// </summary>
    IStreamDataTable ReadData(
        IPipeline<IFromDataSourceQueryLoader> pipeline,
        ISourceTablePreviewDefinition previewDefinition,
        IPreviewContext previewContext,
        WarehouseTimeStamp warehouseTimeStamp,
        ILogger logger,
        CancellationToken cancellationToken);
}
