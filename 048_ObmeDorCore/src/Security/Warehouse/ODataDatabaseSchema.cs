/*
 * Immutable description of a published OData database. It holds tables, each with an owner, a name
 * and columns, and each column has a name, an optional DbType and a nullability flag. The
 * constructors reject null references but accept empty lists.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.Security.Warehouse;

public class ODataDatabaseSchema
{
    public ODataDatabaseSchema(IReadOnlyList<ODataTableSchema> tables)
    {
        Tables = tables ?? throw new ArgumentNullException(nameof(tables));
    }

    public IReadOnlyList<ODataTableSchema> Tables { get; }
}

public class ODataTableSchema
{
    public ODataTableSchema(string schemaOwner, string name, IReadOnlyList<ODataColumnSchema> columns)
    {
        SchemaOwner = schemaOwner ?? throw new ArgumentNullException(nameof(schemaOwner));
        Name = name ?? throw new ArgumentNullException(nameof(name));
        Columns = columns ?? throw new ArgumentNullException(nameof(columns));
    }

    public string SchemaOwner { get; }
    public string Name { get; }
    public IReadOnlyList<ODataColumnSchema> Columns { get; }
}

public class ODataColumnSchema
{
    public ODataColumnSchema(string name, Maybe<DbType> type, bool nullable)
    {
        Name = name ?? throw new ArgumentNullException(nameof(name));
        // No null check is needed here, because an absent type is expressed through Maybe rather
        // than null.
        Type = type;
        Nullable = nullable;
    }

    public string Name { get; }
    public Maybe<DbType> Type { get; }
    public bool Nullable { get; }
}
