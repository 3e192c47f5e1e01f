using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Source;

/// <summary>
/// A source table's or query's columns, looked up by exact name (what the loaders, the schema merger
/// and 061's converter build from a column list). GetColumn gives null for a missing column (the schema merger and the filter converter test for null).
/// </summary>
public class SourceSchema : ISourceSchema
{
    public SourceSchema(IEnumerable<SourceSchemaColumn> columns)
    {
        Columns = columns.ToList();
    }

    /// <summary>
    /// An empty schema (a loader state with no schema read yet).
    /// </summary>
    public SourceSchema() : this(new SourceSchemaColumn[0])
    {
    }

    public IReadOnlyList<SourceSchemaColumn> Columns { get; }

    public bool HasColumn(string columnName) => Columns.Any(c => c.Name == columnName);

    public SourceSchemaColumn GetColumn(string columnName) => Columns.FirstOrDefault(c => c.Name == columnName);
}
