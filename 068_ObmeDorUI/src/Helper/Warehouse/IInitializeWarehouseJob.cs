/*
 * Declares a job exposing a create warehouse job and a parallel structure scripts job as
 * properties.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Helper.Warehouse;

public interface IInitializeWarehouseJob : IJob {
    ICreateWarehouseJob CreateWarehouseJob { get; }
    IParallelStructureScriptsJob StructureScriptsJob { get; }
}
