/*
 * Contract for materializing the initial table of a pipeline whose loader is a from-date-settings
 * loader, with the target table, data table, timestamp, logging and cancellation supplied by the
 * caller.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface IFromDateSettingsMaterializer
{
    /// <summary>
    /// The pipeline type parameter restricts callers to pipelines with a from-date-settings loader.
    /// </summary>
    void Materialize(
        IPipeline<IFromDateSettingsLoader> pipeline,
        MaterializeInfo materializeInfo,
        IWarehouseCommandExecutor executor,
        ITableId tableId,
        IStreamDataTable dataTable,
        WarehouseTimeStamp timestamp,
        ILogger logger,
        CancellationToken cancellationToken);
}
