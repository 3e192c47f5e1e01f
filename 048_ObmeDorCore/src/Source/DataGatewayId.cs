/*
 * Typed GUID identifier for a data gateway: None is simply null, and New draws a fresh random
 * GUID.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Source;

public class DataGatewayId : TypedGuid
{
    public static DataGatewayId None => null;

    public static DataGatewayId New()
    {
        return new DataGatewayId(Guid.NewGuid());
    }

    public DataGatewayId(Guid value)
        : base(value)
    {
    }
}
