/*
 * Holds a source schema's columns, with a name check and a lookup by column name.
 */
using ObmeDor.DataSource.DataTypes;
using System.Collections.Generic;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface ISourceSchema
{
    bool HasColumn(string columnName);
    IReadOnlyList<SourceSchemaColumn> Columns { get; }
    SourceSchemaColumn GetColumn(string columnName);
}
