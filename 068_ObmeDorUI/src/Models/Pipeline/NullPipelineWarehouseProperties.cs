/*
 * Warehouse properties with both base values null and no warehouse timestamp.
 */
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Security;

namespace ObmeDor.UI.Models.Pipeline;

public class NullPipelineWarehouseProperties : PipelineWarehouseProperties
{
    public NullPipelineWarehouseProperties() : base(null, null, Maybe.None<WarehouseTimeStamp>())
    {
    }
}
