/*
 * Typed warehouse instant marking when a preview was taken, convertible back to a
 * WarehouseTimeStamp.
 */
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Preview;

public sealed class PreviewTimeStamp(WarehouseTimeStamp value) : TypedInstant(value)
{
    /// <summary>
    /// The attribute declares that a null input gives null; otherwise a new WarehouseTimeStamp is
    /// built from Value.
    /// </summary>
    [return: NotNullIfNotNull("typedValue")]
    public static implicit operator WarehouseTimeStamp(PreviewTimeStamp typedValue)
        => typedValue.Safe(v => new WarehouseTimeStamp(v.Value));
}
