// Stand-in for WixToolset.Dtf.WindowsInstaller (not served), written from this code base's callers: a record of
// fields numbered from 1, either built as query parameters or fetched from a view (then named after the selected
// columns and bound to the table row it came from, which View.Modify writes back to).
using System;
using System.Globalization;
using System.IO;

namespace WixToolset.Dtf.WindowsInstaller
{
    public class Record : IDisposable
    {
        private readonly object[] _fields;
        private readonly string[] _names;
        private readonly Table _table;
        private readonly object[] _row;
        private readonly int[] _columns;

        public Record(int fieldCount)
        {
            _fields = new object[fieldCount];
        }

        public Record(params object[] fields)
        {
            _fields = (object[])fields.Clone();
        }

        internal Record(string[] names, object[] fields, Table table, object[] row, int[] columns)
        {
            _names = names;
            _fields = fields;
            _table = table;
            _row = row;
            _columns = columns;
        }

        public int FieldCount => _fields.Length;

        public object this[string fieldName]
        {
            get => _fields[IndexOf(fieldName) - 1];
            set => _fields[IndexOf(fieldName) - 1] = value;
        }

        public string GetString(string fieldName) => Convert.ToString(this[fieldName], CultureInfo.InvariantCulture) ?? "";

        public int GetInteger(string fieldName) => Convert.ToInt32(this[fieldName], CultureInfo.InvariantCulture);

        public void SetString(int field, string value) => _fields[field - 1] = value;

        public void SetString(string fieldName, string value) => this[fieldName] = value;

        public void SetInteger(string fieldName, int value) => this[fieldName] = value;

        /// <summary>Takes the stream's content from its current position.</summary>
        public void SetStream(int field, Stream stream)
        {
            var content = new MemoryStream();
            stream.CopyTo(content);
            _fields[field - 1] = content.ToArray();
        }

        internal object GetField(int field) => _fields[field - 1];

        /// <summary>Writes the fields back into the table row the record was fetched from.</summary>
        internal void WriteBack()
        {
            if (_row == null) throw new InstallerException("The record was not fetched from a view.");
            for (var i = 0; i < _columns.Length; i++)
                _row[_columns[i]] = _table.Coerce(_columns[i], _fields[i]);
        }

        private int IndexOf(string fieldName)
        {
            var index = _names == null ? -1 : Array.IndexOf(_names, fieldName);
            return index >= 0 ? index + 1 : throw new InstallerException("The record has no field named '" + fieldName + "'.");
        }

        public void Dispose()
        {
        }
    }
}
