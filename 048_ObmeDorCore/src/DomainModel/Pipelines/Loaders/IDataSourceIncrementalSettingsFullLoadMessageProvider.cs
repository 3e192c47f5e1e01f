/*
 * Produces the full-load reason for a source-backed pipeline and its materialization definition,
 * returned as an IFullLoadReason.
 */
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceIncrementalSettingsFullLoadMessageProvider
{
    IFullLoadReason ComputeFullLoadMessage(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition
        );
}
