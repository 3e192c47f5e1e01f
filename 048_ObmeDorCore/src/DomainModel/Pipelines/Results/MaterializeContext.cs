/*
 * Collects database objects in the order they are added and returns a fresh copy of the list on
 * every read.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public class MaterializeContext : IMaterializeContext
{
    private readonly List<DatabaseObject> _databaseObjects = new();

    public IReadOnlyList<DatabaseObject> DatabaseObjects => _databaseObjects.ToList();

    public void AddDatabaseObject(DatabaseObject table)
    {
        _databaseObjects.Add(table);
    }
}
