/*
 * Collects database objects produced during materialization and exposes them as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IMaterializeContext 
{
    IReadOnlyList<DatabaseObject> DatabaseObjects { get; }
    
    void AddDatabaseObject(DatabaseObject table); 
}
