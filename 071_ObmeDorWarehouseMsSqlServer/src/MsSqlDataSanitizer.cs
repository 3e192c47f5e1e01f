/*
 * Wraps another data table and cleans its rows while they are being read. Any DateTime value in an
 * SQL datetime column that falls outside the SqlDateTime range is replaced with null. The row is
 * changed in place before it is yielded. The schema passes through unchanged. Each affected column
 * is logged only once per sanitizer instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlDataSanitizer : IDataTable
    {
        readonly IDataTable _dataTable;
        readonly ILogger _logger;
        /// <summary>
        /// Holds the names of columns already reported, so a column that has many bad dates
        /// produces a single log entry.
        /// </summary>
        readonly HashSet<string> _columnsWithInvalidDates;

        public MsSqlDataSanitizer(IDataTable dataTable, ILogger logger)
        {
            _dataTable = dataTable;
            _logger = logger;
            _columnsWithInvalidDates = new HashSet<string>();
        }
        
        public IDataTableSchema Schema => _dataTable.Schema;
        public IEnumerable<IDataRow> Rows
        {
            get
            {
                // The datetime column ordinals are worked out again each time Rows is enumerated,
                // before the first row is read.
                var dateOrdinals = Schema.Columns.Where(c => c.DataType is SqlDateTimeDataType)
                    .Select(c => Schema.Ordinal(c.ColumnName)).ToList();
                foreach (var row in _dataTable.Rows)
                {
                    foreach (var dateOrdinal in dateOrdinals)
                    {
                        var value = row[dateOrdinal];
                        // Null and non-DateTime values fail the pattern match and are left alone.
                        if (value is DateTime dateTime && !IsInSqlDateRange(dateTime))
                        {
                            row[dateOrdinal] = null;
                            LogDateTimeOutOfRange(Schema.Columns[dateOrdinal], value);
                        }
                    }

                    yield return row;
                }
            }
        }

        void LogDateTimeOutOfRange(DataRowColumn column, object value)
        {
            // HashSet.Add returns false for a column name that is already present, which
            // suppresses repeat logging.
            if (!_columnsWithInvalidDates.Add(column.ColumnName))
            {
                return;
            }
            
            _logger.Information("Out of range date times in {ColumnName} converted to null ({OutOfRangeValue})", column.ColumnName, value);
        }
        
        /// <summary>
        /// The bounds are inclusive. For example, DateTime.MinValue (year 1) is below
        /// SqlDateTime.MinValue, so it is out of range and becomes null.
        /// </summary>
        static bool IsInSqlDateRange(DateTime dateTime) =>
            dateTime >= SqlDateTime.MinValue.Value && dateTime <= SqlDateTime.MaxValue.Value;
    }
}
