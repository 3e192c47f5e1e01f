// Stand-in for WixToolset.Dtf.WindowsInstaller (not served), written from this code base's callers: an installer
// database opened from its file (MsiFile.cs), its views, queries, summary information and export, and the
// installer's file hash. Commit writes a database's changes back to its file, as disposing one opened in Direct
// mode does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace WixToolset.Dtf.WindowsInstaller
{
    public enum DatabaseOpenMode
    {
        ReadOnly,
        Transact,
        Direct
    }

    public enum ViewModifyMode
    {
        Seek = -1,
        Refresh,
        Insert,
        Update,
        Assign,
        Replace,
        Merge,
        Delete
    }

    public class Database : IDisposable
    {
        private readonly MsiFile _file;
        private readonly string _filePath;
        private readonly DatabaseOpenMode _openMode;

        public Database(string filePath, DatabaseOpenMode openMode)
        {
            _filePath = filePath;
            _openMode = openMode;
            _file = MsiFile.Load(filePath);
            SummaryInfo = new SummaryInfo(_file);
        }

        public SummaryInfo SummaryInfo { get; }

        public View OpenView(string sql) => new View(new Sql(_file, sql));

        public void Execute(string sql, Record record) => new Sql(_file, sql).Execute(record);

        /// <summary>The first field of the first row; null when there is no row.</summary>
        public object ExecuteScalar(string sql) => new Sql(_file, sql).Execute(null).FirstOrDefault()?.GetField(1);

        /// <summary>Every field of every row, as integers.</summary>
        public IList<int> ExecuteIntegerQuery(string sql)
        {
            var records = new Sql(_file, sql).Execute(null);
            return records.SelectMany(r => Enumerable.Range(1, r.FieldCount).Select(i => Convert.ToInt32(r.GetField(i)))).ToList();
        }

        public void ExportAll(string directoryPath) => _file.ExportAll(directoryPath);

        /// <summary>Writes the changes back to the file.</summary>
        public void Commit() => _file.Save(_filePath);

        public void Dispose()
        {
            if (_openMode == DatabaseOpenMode.Direct)
                _file.Save(_filePath);
        }
    }

    public class SummaryInfo
    {
        private readonly MsiFile _file;

        internal SummaryInfo(MsiFile file)
        {
            _file = file;
        }

        /// <summary>The package code.</summary>
        public string RevisionNumber
        {
            get => _file.RevisionNumber;
            set => _file.RevisionNumber = value;
        }
    }

    public class View : IDisposable, IEnumerable<Record>
    {
        private readonly Sql _sql;
        private List<Record> _records = new List<Record>();
        private int _next;

        internal View(Sql sql)
        {
            _sql = sql;
        }

        public void Execute() => Execute(null);

        public void Execute(Record executeParams)
        {
            _records = _sql.Execute(executeParams);
            _next = 0;
        }

        /// <summary>The next row of the executed query; null after the last.</summary>
        public Record Fetch() => _next < _records.Count ? _records[_next++] : null;

        public void Modify(ViewModifyMode mode, Record record)
        {
            if (mode != ViewModifyMode.Update) throw new NotSupportedException("This stand-in modifies views by Update only.");
            record.WriteBack();
        }

        public void Update(Record record) => Modify(ViewModifyMode.Update, record);

        public IEnumerator<Record> GetEnumerator()
        {
            Record record;
            while ((record = Fetch()) != null)
                yield return record;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }

    public static class Installer
    {
        /// <summary>The file's MD5 hash as four 32-bit parts, as the MsiFileHash table holds it.</summary>
        public static void GetFileHash(string path, int[] hash)
        {
            byte[] digest;
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
                digest = md5.ComputeHash(stream);
            for (var i = 0; i < 4; i++)
                hash[i] = BitConverter.ToInt32(digest, i * 4);
        }
    }
}
