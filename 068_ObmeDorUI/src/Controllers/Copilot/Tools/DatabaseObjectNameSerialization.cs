/*
 * Turns a name into CDatabaseObjectName, always keeping the display text and sending a database
 * name only when it differs from what the display implies, so null means "use the display name".
 */
using Pelvazo.Serialization;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public static class DatabaseObjectNameSerialization
{
	public static CDatabaseObjectName SerializedDatabaseObjectName(IDatabaseObjectName name)
	{
		return new CDatabaseObjectName(name.Display, name.ShouldUseDisplayForDatabase ? null : name.Database);
	}

	public static CDatabaseObjectName SerializedDatabaseObjectName(SDatabaseObjectName databaseObjectName)
	{
		return new CDatabaseObjectName(databaseObjectName.Display, databaseObjectName.ShouldUseDisplayForDatabase ? null : databaseObjectName.Database);
	}

	public static CDatabaseObjectName SerializedDatabaseObjectName(SColumnUpdateOptions databaseObjectName)
	{
		// For column update options the database name comes from DatabaseOptions; missing options
		// give null, and NullIfEmpty turns an empty name into null too.
		return new CDatabaseObjectName(databaseObjectName.DisplayName, databaseObjectName.DatabaseOptions?.DatabaseName.NullIfEmpty());
	}
}
