// Written from its callers (SqlQueryExecutor): runs the command's reader and cancels the command
// when the token is cancelled.
using System;
using System.Data;
using System.Data.Common;
using System.Threading;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Every IDataReader member forwards to the reader that ExecuteReader returned. Only
    /// construction and Dispose touch the cancellation link.
    /// </summary>
    public sealed class CommandCancellingDataReader : ICommandCancellingDataReader
    {
        /// <summary>
        /// Keeps command.Cancel attached to the token for as long as this reader lives; disposing
        /// it detaches the callback.
        /// </summary>
        private readonly CancellationTokenRegistration _registration;

        public CommandCancellingDataReader(DbCommand command, CancellationToken cancellationToken)
        {
            // Checked first so that an already cancelled token throws before anything is
            // registered or executed. Without this check, Register would run command.Cancel at
            // once, before the command had started.
            cancellationToken.ThrowIfCancellationRequested();
            // Registered before ExecuteReader, so a cancellation that arrives while the command is
            // still executing reaches it.
            _registration = cancellationToken.Register(command.Cancel);
            InnerReader = command.ExecuteReader();
        }

        public IDataReader InnerReader { get; }

        public void Dispose()
        {
            // The token is detached before the reader is disposed, so no Cancel callback runs
            // against a reader that is already closed.
            _registration.Dispose();
            InnerReader.Dispose();
        }

        /// <summary>
        /// Close leaves the token registration in place; only Dispose removes it.
        /// </summary>
        public void Close() => InnerReader.Close();
        public DataTable GetSchemaTable() => InnerReader.GetSchemaTable();
        public bool NextResult() => InnerReader.NextResult();
        public bool Read() => InnerReader.Read();
        public int Depth => InnerReader.Depth;
        public bool IsClosed => InnerReader.IsClosed;
        public int RecordsAffected => InnerReader.RecordsAffected;
        public int FieldCount => InnerReader.FieldCount;
        public object this[int i] => InnerReader[i];
        public object this[string name] => InnerReader[name];
        public string GetName(int i) => InnerReader.GetName(i);
        public string GetDataTypeName(int i) => InnerReader.GetDataTypeName(i);
        public Type GetFieldType(int i) => InnerReader.GetFieldType(i);
        public object GetValue(int i) => InnerReader.GetValue(i);
        public int GetValues(object[] values) => InnerReader.GetValues(values);
        public int GetOrdinal(string name) => InnerReader.GetOrdinal(name);
        public bool GetBoolean(int i) => InnerReader.GetBoolean(i);
        public byte GetByte(int i) => InnerReader.GetByte(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => InnerReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        public char GetChar(int i) => InnerReader.GetChar(i);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => InnerReader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        public Guid GetGuid(int i) => InnerReader.GetGuid(i);
        public short GetInt16(int i) => InnerReader.GetInt16(i);
        public int GetInt32(int i) => InnerReader.GetInt32(i);
        public long GetInt64(int i) => InnerReader.GetInt64(i);
        public float GetFloat(int i) => InnerReader.GetFloat(i);
        public double GetDouble(int i) => InnerReader.GetDouble(i);
        public string GetString(int i) => InnerReader.GetString(i);
        public decimal GetDecimal(int i) => InnerReader.GetDecimal(i);
        public DateTime GetDateTime(int i) => InnerReader.GetDateTime(i);
        public IDataReader GetData(int i) => InnerReader.GetData(i);
        public bool IsDBNull(int i) => InnerReader.IsDBNull(i);
    }
}
