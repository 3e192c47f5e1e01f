namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IOptimizeForWarehouseReportingProvider
{
    /// <summary>
    /// Warehouse reporting optimization setting.
    /// </summary>
    OptimizeForWarehouse OptimizeForWarehouseReporting { get; }
}
