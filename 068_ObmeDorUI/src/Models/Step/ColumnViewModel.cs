/*
 * Shapes a column for the client from either a modelled column or a source schema column, storing
 * its id as a plain string and converting its data type.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Primitives;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class ColumnViewModel : IColumnViewModel
{
    public ColumnViewModel(IColumn column, bool isSystemColumn)
        : this(
            column.Id,
            column.Name.Display,
            column.Name.Database,
            column.DataType,
            isSystemColumn)
    { }

    /// <summary>
    /// The display name falls back to the source column's Name when it has no Caption, and that
    /// Name also serves as the database name.
    /// </summary>
    public ColumnViewModel(ColumnId columnId, SourceSchemaColumn sourceColumn)
        : this(
            columnId,
            sourceColumn.Caption ?? sourceColumn.Name,
            sourceColumn.Name,
            sourceColumn.DataType.ToModellerDataType(),
            sourceColumn.IsSystem)
    { }

    private ColumnViewModel(
        ColumnId columnId, string name, string databaseName, DataType dataType, bool isSystemColumn)
    {
        // The id is cast to TypedString so that its raw Value can be sent as a string.
        Id = ((TypedString)columnId).Value;
        Name = name;
        DatabaseName = databaseName;
        DataType = DataTypeViewModelConverter.ToViewModel(dataType);
        IsSystemColumn = isSystemColumn;
    }

    public string Id { get; }

    public string Name { get; }

    public string DatabaseName { get; }

    public DataTypeViewModel DataType { get; }

    public bool IsSystemColumn { get; }
}
