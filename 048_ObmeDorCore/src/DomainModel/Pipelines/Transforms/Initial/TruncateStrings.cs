/*
 * Cuts string values that are longer than their column's declared length, writing the shortened
 * value back into the row, and logs one debug message per truncated column. Rows stream through
 * lazily. When the switch is enabled, the transform is turned off and the input table is returned
 * as it is.
 */
using Pelvazo.Collections;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public class TruncateStrings : IStreamProcessTransform
{
    private readonly ILogger logger;

    public TruncateStrings(ILogger logger)
    {
        this.logger = logger;
    }

    public IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp)
    {
        if (ModellerCoreSwitch.DisableStringTruncation.Enabled)
        {
            return table;
        }

        var sanitized = SanitizedRows(table.Rows, table.Schema);
        return new StreamDataTable(table.Schema, sanitized);
    }

    private IEnumerable<IDataRow> SanitizedRows(IEnumerable<IDataRow> rows, IStreamDataTableSchema schema)
    {
        // Positions of the string columns, found once per table.
        Dictionary<int, StringDataType> stringColumns = new();
        schema.Columns.ForEach((c, i) =>
        {
            if (c.DataType is StringDataType stringType) stringColumns[i] = stringType;
        });

        // keep track of the maximum cut off length only so we can log it once at the end
        var truncations = new Dictionary<int,int>();
        foreach (var row in rows)
        {
            foreach (var item in stringColumns)
            {
                var datatype = item.Value;
                var columnIndex = item.Key;
                var value = row[columnIndex];
                if (value.IsDbNullOrNull()) continue;
                var stringValue = value.ToString();
                var valueLength = stringValue.Length;
                // Example: a 15-character value in a column of length 10 is cut to 10 characters,
                // and 15 is recorded if it is longer than the longest value seen so far for that
                // column.
                if (valueLength > datatype.Length)
                {
                    // The row object itself is changed, so whoever holds it sees the truncated
                    // value.
                    row[columnIndex] = stringValue.Truncate(datatype.Length);
                    if (truncations.Get(columnIndex) < valueLength)
                    {
                        truncations[columnIndex] = valueLength;
                    }
                }
            }
            yield return row;
        }
        // Runs only after the consumer has enumerated every row; stopping early skips these logs.
        foreach (var item in truncations)
        {
            var columnIndex = item.Key;
            var datatype = stringColumns[columnIndex];
            var column = schema.Columns[columnIndex];
            // The logged length is the longest original value, not the length after cutting.
            logger.Debug(
                "String data in column {ColumnName} was truncated. Longest string was {Length} characters long, but column size is only {ColumnLength}",
                column.Name.Database.Value, item.Value, datatype.Length);
        }
    }
}
