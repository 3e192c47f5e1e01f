/*
 * Builds copilot-facing column update options from either a full SColumnUpdateOptions or a
 * separate name and optional data type, handing name and type conversion to the sibling
 * serializers.
 */
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public class ColumnUpdateOptionsSerializer
{
	public static CColumnUpdateOptions SerializedColumnUpdateOptions(SColumnUpdateOptions columnUpdateOptions)
	{
		return new CColumnUpdateOptions(
			DatabaseObjectNameSerialization.SerializedDatabaseObjectName(columnUpdateOptions),
			columnUpdateOptions.DataType.Safe(DataTypeSerialization.SerializedDataType)
			);
	}

	/// <summary>
	/// Gives the same output shape for callers holding name and type separately; a name flagged to
	/// use its display for the database loses its database part here.
	/// </summary>
	public static CColumnUpdateOptions SerializedColumnUpdateOptions(SDatabaseObjectName columnUpdateOptions, SDataType? columnDataType)
	{
		return new CColumnUpdateOptions(
			DatabaseObjectNameSerialization.SerializedDatabaseObjectName(columnUpdateOptions),
			columnDataType.Safe(DataTypeSerialization.SerializedDataType)
			);
	}
}
