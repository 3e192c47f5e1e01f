/*
 * Holds either a specific database name or none, where none means the display form should be used
 * for the database. Instances come only from the two factory methods, and equality and hashing
 * depend on the held name alone.
 */
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Relational;
    
public class DatabaseNameUpdateOptions
{
    private readonly DatabaseName? _database;

    private DatabaseNameUpdateOptions(DatabaseName? database)
    {
        _database = database;
    }

    public static DatabaseNameUpdateOptions CreateForUseDisplay()
    {
        return new DatabaseNameUpdateOptions(null);
    }

    public static DatabaseNameUpdateOptions CreateForDatabase(DatabaseName databaseName)
    {
        return new DatabaseNameUpdateOptions(databaseName);
    }

    public DatabaseName? Database => _database;

    /// <summary>
    /// Tells the compiler that _database is non-null whenever this returns false.
    /// </summary>
    [MemberNotNullWhen(false, nameof(_database))]
    public bool ShouldUseDisplayForDatabase => _database == null;

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact type match is required, so a subclass instance never equals a base instance.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        DatabaseNameUpdateOptions other = (DatabaseNameUpdateOptions)obj;

        // Two display options are equal, since both hold null.
        return Database == other.Database;
    }

    public override int GetHashCode()
    {
        // Hashes the same field that Equals compares, which keeps the two consistent.
        return _database.GetHashCodeSafe();
    }
}
