/*
 * Declares a column profiling job whose WarehouseException is marked CanBeNull.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IProfileStepColumnJob : IJob
    {
        [CanBeNull]
        WarehouseException Exception { get; }
    }
}
