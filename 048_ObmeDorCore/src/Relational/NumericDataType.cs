/*
 * Relational numeric column type; its display name is the shared numeric name.
 */
#nullable enable
using ObmeDor.Core.Persistence;

namespace ObmeDor.Core.Relational;

public record NumericDataType : DataType
{
	public override string FriendlyName => DataTypeNames.Numeric;
}
