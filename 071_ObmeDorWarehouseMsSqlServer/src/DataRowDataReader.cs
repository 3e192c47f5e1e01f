/*
 * Presents an in-memory table as a forward-only IDataReader over its rows. Read advances a single
 * enumerator and keeps the current row, and every value accessor reads that row by column
 * position. Names and ordinals come from the table's schema, while field types come from the
 * current row's values. There is only one result set. The schema table, byte and char streaming,
 * and nested readers throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Reads a data table's rows forward only, as the IDataReader SqlBulkCopy writes from (written from MsSqlBulkCopier).
    /// Values are handed over as the rows hold them; a null is DBNull. <see cref="CurrentDataSummary"/> names the row
    /// reached, for the bulk copier's error messages.
    /// </summary>
    public sealed class DataRowDataReader : IDataReader
    {
        private readonly IDataTable _data;
        private readonly IEnumerator<IDataRow> _rows;
        private IDataRow _current;

        public DataRowDataReader(IDataTable data)
        {
            _data = data;
            // Enumeration begins at the first Read, not here.
            _rows = data.Rows.GetEnumerator();
        }

        /// <summary>Each column of the current row as name=value; empty before the first row.</summary>
        public string CurrentDataSummary => _current == null
            ? string.Empty
            : string.Join(", ", _data.Schema.Columns.Select((c, i) => $"{c.ColumnName}={_current[i]}"));

        public int FieldCount => _data.Schema.Columns.Count;

        public bool Read()
        {
            if (_rows.MoveNext())
            {
                _current = _rows.Current;
                return true;
            }

            // Cleared once the rows run out, so CurrentDataSummary is empty again and the value
            // accessors have no row.
            _current = null;
            return false;
        }

        /// <summary>
        /// A null cell becomes DBNull.Value. Before the first Read or after the last one, _current
        /// is null and this throws NullReferenceException.
        /// </summary>
        public object GetValue(int i) => _current[i] ?? DBNull.Value;

        public int GetValues(object[] values)
        {
            // Copies as many values as the shorter of the buffer and the column count. For
            // example, a 3-slot array on a 5-column table receives columns 0 to 2 and the call
            // returns 3.
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }

            return count;
        }

        /// <summary>
        /// True both for a null cell and for one that already holds DBNull.
        /// </summary>
        public bool IsDBNull(int i) => _current[i] == null || _current[i] is DBNull;

        public string GetName(int i) => _data.Schema[i].ColumnName;

        public int GetOrdinal(string name) => _data.Schema.Ordinal(name);

        /// <summary>
        /// Taken from the current value, not the schema, so the type can change from row to row. A
        /// null cell, or no current row, reports object.
        /// </summary>
        public Type GetFieldType(int i) => _current?[i]?.GetType() ?? typeof(object);

        public object this[int i] => GetValue(i);

        public object this[string name] => GetValue(GetOrdinal(name));

        public int Depth => 0;

        public bool IsClosed { get; private set; }

        public int RecordsAffected => -1;

        public bool NextResult() => false;

        /// <summary>
        /// Only sets the flag; Read keeps working after Close.
        /// </summary>
        public void Close() => IsClosed = true;

        public void Dispose()
        {
            Close();
            _rows.Dispose();
        }

        public System.Data.DataTable GetSchemaTable() => throw new NotSupportedException();
        public string GetDataTypeName(int i) => GetFieldType(i).Name;
        /// <summary>
        /// The typed getters unbox directly. A value stored as int throws InvalidCastException when
        /// read with GetInt64, and a null cell, turned into DBNull, throws the same way.
        /// </summary>
        public bool GetBoolean(int i) => (bool)GetValue(i);
        public byte GetByte(int i) => (byte)GetValue(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => throw new NotSupportedException();
        public char GetChar(int i) => (char)GetValue(i);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => throw new NotSupportedException();
        public IDataReader GetData(int i) => throw new NotSupportedException();
        public DateTime GetDateTime(int i) => (DateTime)GetValue(i);
        public decimal GetDecimal(int i) => (decimal)GetValue(i);
        public double GetDouble(int i) => (double)GetValue(i);
        public float GetFloat(int i) => (float)GetValue(i);
        public Guid GetGuid(int i) => (Guid)GetValue(i);
        public short GetInt16(int i) => (short)GetValue(i);
        public int GetInt32(int i) => (int)GetValue(i);
        public long GetInt64(int i) => (long)GetValue(i);
        public string GetString(int i) => (string)GetValue(i);
    }
}
