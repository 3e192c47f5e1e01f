/*
 * Wraps a bool as its own type for whether a pipeline performs incremental warehouse loads.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PerformWarehouseIncrementalLoad : TypedBool
    {
        public PerformWarehouseIncrementalLoad(bool value) : base(value)
        {
        }
    }

}
