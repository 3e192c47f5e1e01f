/*
 * Materializes a date-settings loader pipeline using a staging materialization definition and date
 * info, with logging and cancellation, and returns nothing.
 */
using System.Threading;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IRepositoryUpdatingDateSettingsMaterializer
    {
        void Materialize(IPipeline<IFromDateSettingsLoader> pipeline,
            IStagingTableMaterializationDefinition materializationDefinition, MaterializeDateInfo materializeInfo, 
            ILogger logger, CancellationToken cancellationToken);
    }
}
