/*
 * Materializes a data-entry loader pipeline using a staging materialization definition, data entry
 * info and model process options, with logging and cancellation, and returns nothing.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IRepositoryUpdatingDataEntryMaterializer
{
    void Materialize(IPipeline<IFromDataEntryLoader> pipeline,
        IStagingTableMaterializationDefinition materializationDefinition,
        MaterializeDataEntryInfo materializeInfo, ModelProcessOptions processOptions, ILogger logger,
        CancellationToken cancellationToken);
}
