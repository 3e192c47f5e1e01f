/*
 * Formats rows for display by applying the shared display value formatter cell by cell. Value i of
 * each row is formatted with column type i, giving one string array per row that is as long as the
 * type list.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance]
    public class RowFormatter
    {
        readonly IDisplayValueFormatter _formatter;

        public RowFormatter(IDisplayValueFormatter formatter)
        {
            _formatter = formatter;
        }

        public IEnumerable<string[]> CreateFormattedRows(IEnumerable<IDataRow> rows, IReadOnlyList<DataType> columnDataTypes)
        {
            // Select is lazy, so rows are formatted only as the result is enumerated, and again on
            // each enumeration.
            return rows.Select(r => FormattedRow(r, columnDataTypes));
        }

        string[] FormattedRow(IDataRow row, IEnumerable<DataType> columns)
        {
            return columns.Select((d, i) => _formatter.FormatValue(d, row[i])).ToArray();
        }
    }
}
