/*
 * Relational date column type; its display name is the shared date name.
 */
#nullable enable
using ObmeDor.Core.Persistence;

namespace ObmeDor.Core.Relational; 

public record DateDataType : DataType
{
	public override string FriendlyName => DataTypeNames.Date;
}
