/*
 * Checks, row by row, that values in chosen integer or numeric columns parse with the invariant
 * converter, and turns parse failures into DataValidationException. Rows pass through unchanged.
 * The positions to check are worked out once per table from the schema, and each row is then
 * checked lazily as the output table is enumerated.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public class DataValidationTransform : IStreamProcessTransform
{
    private readonly IInvariantStringToDataTypeConverter converter;
    private readonly IReadOnlyList<Relational.ColumnId> columnsToValidate;

    /// <summary>
    /// Only columns whose data type is one of these are checked, even when they are listed in
    /// columnsToValidate.
    /// </summary>
    private readonly IEnumerable<DataType> _typesToValidate
        = new List<DataType> { new IntegerDataType(), new NumericDataType() };

    public DataValidationTransform(IInvariantStringToDataTypeConverter converter,
        IReadOnlyList<Relational.ColumnId> columnsToValidate)
    {
        this.converter = converter;
        this.columnsToValidate = columnsToValidate;
    }

    public IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp)
    {
        // Nothing is validated at this point; the check runs when the returned table's rows are
        // enumerated, so the exception reaches whoever consumes them.
        var validated = ValidateRows(table.Rows, table.Schema);
        return new StreamDataTable(table.Schema, validated);
    }

    private IEnumerable<IDataRow> ValidateRows(IEnumerable<IDataRow> rows, IStreamDataTableSchema schema)
    {
        var columns = GetColumnsToValidate(schema);
        foreach (var row in rows)
        {
            ValidateColumns(row, columns);
            yield return row;
        }
    }

    /// <summary>
    /// Maps schema position to column for columns that are both listed and of a checked type, so a
    /// listed string column is skipped.
    /// </summary>
    private IDictionary<int, IColumn> GetColumnsToValidate(IStreamDataTableSchema schema)
    {
        var columnIndexes = new Dictionary<int, IColumn>();
        schema.Columns.ForEach((c, i) =>
        {
            if (c.Id.IsIn(columnsToValidate) && c.DataType.IsIn(_typesToValidate))
            {
                columnIndexes[i] = c;
            }
        });
        return columnIndexes;
    }

    private void ValidateColumns(IDataRow row, IDictionary<int, IColumn> columns)
    {
        foreach (var columnToValidate in columns)
        {
            var idx = columnToValidate.Key;
            var column = columnToValidate.Value;
            var value = row[idx];
            // Null and DB null values are allowed and never parsed.
            if (value.IsDbNullOrNull())
                continue;
            ParseToType(column, value);
        }
    }

    private void ParseToType(IColumn column, object value)
    {
        try
        {
            // The converted value is thrown away; only whether the conversion throws matters.
            converter.ConvertValue(column.DataType, value.ToString());
        }
        catch (FormatException)
        {
            throw new DataValidationException($"Failed to convert value \"{value}\" to type \"{column.DataType.FriendlyName}\" in column \"{column.Name.Database}\"");
        }
        catch (OverflowException)
        {
            // Overflow gets its own message. The format and overflow cases drop the original
            // exception, while any other exception is kept as the inner one.
            throw new DataValidationException($"Failed to convert value \"{value}\" to type \"{column.DataType.FriendlyName}\" due to overflow in column \"{column.Name.Database}\"");
        }
        catch (Exception e)
        {
            throw new DataValidationException($"Failed to convert value \"{value}\" to type \"{column.DataType.FriendlyName}\" in column \"{column.Name.Database}\"", e);
        }
    }
}
