// Stand-in for Windows Installer (not rebuilt here), part of the WixToolset.Dtf.WindowsInstaller stand-in: the SQL
// subset its callers use, over the in-memory tables:
//   SELECT * | col, ... FROM t [WHERE col = v [AND ...]] [ORDER BY col, ...]
//   INSERT INTO t (col, ...) VALUES (v, ...)
//   UPDATE t SET col = v, ... [WHERE ...]
//   DELETE FROM t [WHERE ...]
// where v is ?, a 'string', an integer or NULL; the ? markers take the parameter record's fields in order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace WixToolset.Dtf.WindowsInstaller
{
    internal sealed class Sql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        private static readonly Regex SelectRe = new Regex(@"^SELECT\s+(?<cols>.+?)\s+FROM\s+(?<table>\S+)(?:\s+WHERE\s+(?<where>.+?))?(?:\s+ORDER\s+BY\s+(?<order>.+?))?$", Options);
        private static readonly Regex InsertRe = new Regex(@"^INSERT\s+INTO\s+(?<table>\S+)\s*\((?<cols>[^)]*)\)\s*VALUES\s*\((?<vals>.*)\)$", Options);
        private static readonly Regex UpdateRe = new Regex(@"^UPDATE\s+(?<table>\S+)\s+SET\s+(?<sets>.+?)(?:\s+WHERE\s+(?<where>.+))?$", Options);
        private static readonly Regex DeleteRe = new Regex(@"^DELETE\s+FROM\s+(?<table>\S+)(?:\s+WHERE\s+(?<where>.+))?$", Options);
        private static readonly Regex AndRe = new Regex(@"\s+AND\s+(?=(?:[^']*'[^']*')*[^']*$)", Options);

        private readonly string _kind;
        private readonly Table _table;
        private readonly List<int> _columns = new List<int>();
        private readonly List<Operand> _values = new List<Operand>();
        private readonly List<(int Column, Operand Value)> _where = new List<(int, Operand)>();
        private readonly List<int> _orderBy = new List<int>();
        private int _parameterCount;

        public Sql(MsiFile file, string sql)
        {
            sql = sql.Trim().Replace("`", "");
            Match m;
            if ((m = SelectRe.Match(sql)).Success)
            {
                _kind = "SELECT";
                _table = file.Table(m.Groups["table"].Value);
                var columns = m.Groups["cols"].Value.Trim();
                _columns.AddRange(columns == "*" ? Enumerable.Range(0, _table.Columns.Count) : SplitList(columns).Select(_table.IndexOf));
                ParseWhere(m.Groups["where"]);
                if (m.Groups["order"].Success)
                    _orderBy.AddRange(SplitList(m.Groups["order"].Value).Select(_table.IndexOf));
            }
            else if ((m = InsertRe.Match(sql)).Success)
            {
                _kind = "INSERT";
                _table = file.Table(m.Groups["table"].Value);
                _columns.AddRange(SplitList(m.Groups["cols"].Value).Select(_table.IndexOf));
                _values.AddRange(SplitList(m.Groups["vals"].Value).Select(ParseOperand));
                if (_values.Count != _columns.Count) throw new InstallerException("INSERT names " + _columns.Count + " columns but gives " + _values.Count + " values.");
            }
            else if ((m = UpdateRe.Match(sql)).Success)
            {
                _kind = "UPDATE";
                _table = file.Table(m.Groups["table"].Value);
                foreach (var assignment in SplitList(m.Groups["sets"].Value))
                {
                    var parts = assignment.Split(new[] { '=' }, 2);
                    _columns.Add(_table.IndexOf(parts[0].Trim()));
                    _values.Add(ParseOperand(parts[1]));
                }
                ParseWhere(m.Groups["where"]);
            }
            else if ((m = DeleteRe.Match(sql)).Success)
            {
                _kind = "DELETE";
                _table = file.Table(m.Groups["table"].Value);
                ParseWhere(m.Groups["where"]);
            }
            else
            {
                throw new InstallerException("SQL query syntax not supported by this stand-in: " + sql);
            }
        }

        /// <summary>The selected columns' names, in order.</summary>
        public string[] ColumnNames => _columns.Select(c => _table.Columns[c].Name).ToArray();

        /// <summary>Runs the query; a SELECT gives its rows as records bound to the table rows they came from.</summary>
        public List<Record> Execute(Record parameters)
        {
            var rows = _table.Rows.Where(row => _where.All(w => Equals(row[w.Column], _table.Coerce(w.Column, w.Value.Get(parameters))))).ToList();
            switch (_kind)
            {
                case "SELECT":
                    IEnumerable<object[]> ordered = rows;
                    foreach (var column in Enumerable.Reverse(_orderBy))
                        ordered = ordered.OrderBy(row => row[column], ValueComparer.Instance);
                    var columns = _columns.ToArray();
                    return ordered.Select(row => new Record(ColumnNames, columns.Select(c => row[c]).ToArray(), _table, row, columns)).ToList();
                case "INSERT":
                    var newRow = new object[_table.Columns.Count];
                    for (var i = 0; i < _columns.Count; i++)
                        newRow[_columns[i]] = _table.Coerce(_columns[i], _values[i].Get(parameters));
                    // No primary-key check is made, so a row whose key matches an existing row is
                    // added a second time; Windows Installer fails such an INSERT.
                    _table.Rows.Add(newRow);
                    break;
                case "UPDATE":
                    foreach (var row in rows)
                        for (var i = 0; i < _columns.Count; i++)
                            row[_columns[i]] = _table.Coerce(_columns[i], _values[i].Get(parameters));
                    break;
                case "DELETE":
                    foreach (var row in rows)
                        _table.Rows.Remove(row);
                    break;
            }
            return new List<Record>();
        }

        private void ParseWhere(Group where)
        {
            if (!where.Success) return;
            foreach (var condition in AndRe.Split(where.Value))
            {
                var parts = condition.Split(new[] { '=' }, 2);
                // Only `col = value` conditions joined by AND are understood in this stub; Windows
                // Installer also accepts OR, comparisons such as < and >, and IS NULL, which fail
                // here.
                if (parts.Length != 2) throw new InstallerException("Only col = value conditions are supported by this stand-in: " + condition);
                _where.Add((_table.IndexOf(parts[0].Trim()), ParseOperand(parts[1])));
            }
        }

        private Operand ParseOperand(string text)
        {
            text = text.Trim();
            if (text == "?") return new Operand(++_parameterCount, null);
            if (text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'') return new Operand(0, text.Substring(1, text.Length - 2));
            if (string.Equals(text, "NULL", StringComparison.OrdinalIgnoreCase)) return new Operand(0, null);
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)) return new Operand(0, number);
            throw new InstallerException("Value not supported by this stand-in: " + text);
        }

        /// <summary>Splits a comma-separated list, leaving commas inside quotes alone.</summary>
        private static IEnumerable<string> SplitList(string list)
        {
            var items = new List<string>();
            var inQuotes = false;
            var start = 0;
            for (var i = 0; i < list.Length; i++)
            {
                if (list[i] == '\'') inQuotes = !inQuotes;
                else if (list[i] == ',' && !inQuotes)
                {
                    items.Add(list.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            items.Add(list.Substring(start).Trim());
            return items;
        }

        private sealed class Operand
        {
            private readonly int _parameter;
            private readonly object _literal;

            public Operand(int parameter, object literal)
            {
                _parameter = parameter;
                _literal = literal;
            }

            public object Get(Record parameters)
            {
                if (_parameter == 0) return _literal;
                if (parameters == null || _parameter > parameters.FieldCount)
                    throw new InstallerException("The query needs parameter " + _parameter + " but the record has too few fields.");
                return parameters.GetField(_parameter);
            }
        }

        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
                if (x is int a && y is int b) return a.CompareTo(b);
                return string.CompareOrdinal(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture));
            }
        }
    }
}
