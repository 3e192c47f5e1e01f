/*
 * Typed instant marking when model processing started, built from a warehouse timestamp and
 * implicitly convertible back to one.
 */
using NodaTime;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Processing;

public sealed class ProcessTimeStamp : TypedInstant
{
    public ProcessTimeStamp(WarehouseTimeStamp value) : base((Instant)value) { }

    public static implicit operator WarehouseTimeStamp(ProcessTimeStamp? typedValue) => typedValue.Safe(v => new WarehouseTimeStamp(v.Value));
}
