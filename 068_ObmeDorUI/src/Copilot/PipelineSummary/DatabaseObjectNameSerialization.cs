/*
 * Converts database object names between domain forms and the serializable CDatabaseObjectName,
 * both ways. A null Database marks a name with no separate database part, and deserializing maps
 * it back to that form.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class DatabaseObjectNameSerialization
{
	public static CDatabaseObjectName SerializedDatabaseObjectName(IDatabaseObjectName name)
	{
		return new CDatabaseObjectName
		{
			Display = (string?)name.Display,
			Database = name.ShouldUseDisplayForDatabase ? null : (string?)name.Database
		};
	}

	public static CDatabaseObjectName SerializedDatabaseObjectName(SDatabaseObjectName databaseObjectName)
	{
		return new CDatabaseObjectName
		{
			Display = databaseObjectName.Display,
			Database = (databaseObjectName.ShouldUseDisplayForDatabase ? null : databaseObjectName.Database)
		};
	}

	public static CDatabaseObjectName SerializedDatabaseObjectName(SColumnUpdateOptions databaseObjectName)
	{
		return new CDatabaseObjectName
		{
			Display = databaseObjectName.DisplayName,
			Database = databaseObjectName.DatabaseOptions?.DatabaseName.NullIfEmpty()
		};
	}

	public static IDatabaseObjectName DeserializeDatabaseObjectName(CDatabaseObjectName name)
	{
		// A missing Display becomes an empty display name instead of failing.
		DisplayName displayName = new DisplayName(name.Display ?? "");
		if (name.Database == null)
		{
			return new DatabaseObjectName(displayName);
		}
		return new DatabaseObjectName(displayName, new DatabaseName(name.Database));
	}
}
