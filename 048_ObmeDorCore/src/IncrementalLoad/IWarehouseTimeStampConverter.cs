/*
 * Serializes a WarehouseTimeStamp to a string and parses it back into a Maybe. The annotation
 * marks that a non-null input serializes to non-null.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseTimeStampConverter
    {
        [return: NotNullIfNotNull("domainValue")]
        string? ToSerializedValue(WarehouseTimeStamp? domainValue);
        Maybe<WarehouseTimeStamp> ToDomainValue(string serializedValue);
    }
}
