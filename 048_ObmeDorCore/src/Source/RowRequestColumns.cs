using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

/// <summary>
/// The columns a data request asks the source for (written from its callers: the table/query loaders' data, deletes and
/// preview providers and the virtual table previewer). A column is asked for by its source name; its type is the source
/// column's own, or, where the loader overrides the column's data type, that type in the source's terms.
/// </summary>
public static class RowRequestColumns
{
    public static IReadOnlyList<IRowRequestColumn> ToRequestColumns(this IEnumerable<SourceSchemaColumn> columns) =>
        columns.Select(c => (IRowRequestColumn)new RowRequestColumn(c.Name, c.DataType)).ToList();

    public static IReadOnlyList<IRowRequestColumn> ToRequestColumns(this IEnumerable<SourceSchemaColumn> columns,
        IFromDataSourceLoader loader, ISourceDataTypeConverter sourceDataTypeConverter) =>
        columns.Select(c => (IRowRequestColumn)new RowRequestColumn(c.Name,
                loader.GetOverride(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(c))?.DataType is { } dataType
                    ? sourceDataTypeConverter.ToSourceDataType(dataType)
                    : c.DataType))
            .ToList();

    private sealed record RowRequestColumn(string Name, ISourceDataType DataType) : IRowRequestColumn;
}
