/*
 * Pairs a value with its data type, and ToString renders them as "type: value".
 */
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.IncrementalLoad;

public record DataTypeWithValue(DataType DataType, object Value)
{
    public override string ToString() => $"{DataType}: {Value.ToStringSafe()}";
}
