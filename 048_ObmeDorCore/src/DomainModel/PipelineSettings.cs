/*
 * Gives each pipeline-level on/off flag its own TypedBool subclass, so flags cannot be swapped for
 * one another; each constructor just passes the raw bool to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel;

public class ForceWarehouseOnly : TypedBool
{
    public ForceWarehouseOnly(bool value) : base(value)
    {
    }
}

public class EnableOData : TypedBool
{
    public EnableOData(bool value) : base(value)
    {
    }
}

public class DeployCalculations : TypedBool
{
    public DeployCalculations(bool value) : base(value)
    {
    }
}

public class OptimizeForWarehouse : TypedBool
{
    public OptimizeForWarehouse(bool value) : base(value)
    {
    }
}

public class MeasuresHaveNamePriorityInTabular : TypedBool
{
    public MeasuresHaveNamePriorityInTabular(bool value) : base(value)
    {
    }
}
