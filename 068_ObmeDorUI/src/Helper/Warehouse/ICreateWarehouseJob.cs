/*
 * Declares a job that also exposes a WarehouseException.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Helper.Warehouse;

public interface ICreateWarehouseJob : IJob{
    WarehouseException WarehouseException { get; }
}
