using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Previewed source rows with the source schema they were read with (names and source data types).
/// </summary>
public record DataTableWithSourceColumns(IDataTable DataTable, IReadOnlyList<SourceSchemaColumn> SourceColumns);
