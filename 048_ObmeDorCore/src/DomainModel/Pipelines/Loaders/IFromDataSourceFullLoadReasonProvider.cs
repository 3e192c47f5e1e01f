/*
 * Asynchronously determines the full-load reason for a source-backed pipeline from derived load
 * settings, the materialization definition and process options, using a warehouse command
 * executor; the returned IFullLoadReason is the type the full-load and partitioned materializer
 * calls accept.
 */
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceFullLoadReasonProvider
{
    Task<IFullLoadReason> GetFullLoadReason(
        IPipeline<IFromDataSourceLoader> pipeline,
        DerivedSourceLoadSettings sourceLoadSettings,
        ISourceTableMaterializationDefinition materializationDefinition,
        Processing.ProcessOptions processOptions,
        IWarehouseCommandExecutor commandExecutor,
        CancellationToken cancellationToken);
}
