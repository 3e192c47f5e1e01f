/*
 * Builds a DataTableWithSourceColumns from a list of source schema columns and a sequence of rows.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataTableWithSourceColumnsFactory
{
    DataTableWithSourceColumns Create(IReadOnlyList<SourceSchemaColumn> schema, IEnumerable<IDataRow> rows);
}
