/*
 * Reads preview data for a table-based source loader as a streamed table, from a data supplier the
 * caller picks.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.DataSource;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableLoaderPreviewDataProvider
{
    /// <summary>
    /// Unlike the query loader variant, this call takes the data supplier as an argument. The
    /// preview definition and context shape the rows, while the timestamp, logger and token are
    /// handed through.
    /// </summary>
    IStreamDataTable ReadData(
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IDataSupplier dataSupplier,
        ISourceTablePreviewDefinition previewDefinition,
        IPreviewContext previewContext,
        WarehouseTimeStamp warehouseTimeStamp,
        ILogger logger,
        CancellationToken cancellationToken);
}
