/*
 * Declares flags choosing whether warehouse maintenance runs and whether it reorganizes.
 */
namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseMaintenanceOptions : IProcessOptionsBase
    {
        bool RunWarehouseMaintenance { get; }
        bool Reorganize { get; }
    }
}
