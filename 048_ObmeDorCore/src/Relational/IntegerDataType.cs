/*
 * Relational integer column type; its display name is the shared integer name.
 */
#nullable enable
using ObmeDor.Core.Persistence;

namespace ObmeDor.Core.Relational; 

public record IntegerDataType : DataType
{
	public override string FriendlyName => DataTypeNames.Integer;
}
