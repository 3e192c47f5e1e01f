/*
 * Defines two fixed string columns, one for the data source and one for the source table, built
 * once as static instances shared by every caller. Callers can read them as a pair or singly, and
 * can test whether a column id belongs to either.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
[SingleInstance(As = [typeof(IDataSupplierTransformSchema)])]
public class DataSupplierTransformSchema : IDataSupplierTransformSchema
{
    internal  const string DataSourceColumnName = "Pelvazo_DataSource";
    internal const string SourceTableColumnName = "Pelvazo_SourceTable";

    internal static readonly DataType DataSourceColumnType = StringDataType.Default;
    internal static readonly DataType SourceTableColumnType = StringDataType.Default;

    /// <summary>
    /// The id is the display name plus a fixed suffix, so the id string is never the same as the
    /// display name.
    /// </summary>
    internal static readonly Relational.ColumnId DataSourceColumnId = new ColumnId(DataSourceColumnName + " 4CC562CB-6882-4E37-A596-F00AB8821E97");
    internal static readonly Relational.ColumnId SourceTableColumnId = new ColumnId(SourceTableColumnName + " 30339DED-6CBF-46CB-B208-FB8D5B154B13");

    private static readonly IColumn _dataSourceColumn = new Column(DataSourceColumnId, new DisplayName(DataSourceColumnName), DataSourceColumnType);
    private static readonly IColumn _sourceTableColumn = new Column(SourceTableColumnId, new DisplayName(SourceTableColumnName), SourceTableColumnType);

    private static readonly HashSet<Relational.ColumnId> ColumnIds = new HashSet<Relational.ColumnId> { DataSourceColumnId, SourceTableColumnId };

    /// <summary>
    /// The check goes only by id, through the static set, so it gives the same answer on any
    /// instance.
    /// </summary>
    public bool IsDataSupplierColumn(ColumnId columnId) => ColumnIds.Contains(columnId);
    /// <summary>
    /// Yields the data source column, then the source table column, in that order on each
    /// enumeration.
    /// </summary>
    public IEnumerable<IColumn> Columns
    {
        get
        {
            yield return DataSourceColumn;
            yield return SourceTableColumn;
        }
    }

    public IColumn DataSourceColumn => _dataSourceColumn;
    public IColumn SourceTableColumn => _sourceTableColumn;
}
