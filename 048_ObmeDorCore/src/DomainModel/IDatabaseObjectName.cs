/*
 * Pairs a display name and a database name with a flag that chooses whether the display is used
 * for the database. There are no setters, so every change goes through the Clone methods, which
 * return an IDatabaseObjectName.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel
{
    public interface IDatabaseObjectName
    {
        DisplayName Display { get; }
        DatabaseName Database { get; }
        bool ShouldUseDisplayForDatabase { get; }
        DatabaseName SerializableDatabaseName { get; }
        IDatabaseObjectName CloneAndUpdate(DatabaseObjectNameUpdateOptions options);
        IDatabaseObjectName CloneAndSet(DisplayName displayName);
        IDatabaseObjectName CloneAndSet(DatabaseName databaseName);
        IDatabaseObjectName CloneAndSet(bool shouldUseDisplayForDatabase);
    }
}
