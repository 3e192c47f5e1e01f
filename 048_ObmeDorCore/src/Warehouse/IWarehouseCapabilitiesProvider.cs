/*
 * Gives access to a warehouse capabilities object.
 */
namespace ObmeDor.Core.Warehouse;

public interface IWarehouseCapabilitiesProvider
{
    IWarehouseCapabilities WarehouseCapabilities { get; }
}
