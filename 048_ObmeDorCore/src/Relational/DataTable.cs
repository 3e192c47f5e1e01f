namespace ObmeDor.Core.Relational
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Pelvazo.Text;

    /// <summary>
    /// A row consisting of a list of column with plain values.
    /// </summary>
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + "}")]
    public class DataRow : IDataRow
    {
        /// <summary>
        /// The mutable list of values.
        /// </summary>
        private readonly List<object?> _values;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataRow" /> class.
        /// </summary>
        public DataRow()
        {
            // An empty row reads null at every index until a value is set.
            this._values = new List<object?>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataRow" /> class.
        /// </summary>
        /// <param name="values">The value list.</param>
        public DataRow(IEnumerable<object?> values)
        {
            // Rejected up front, since the List copy below would otherwise fail with a less
            // specific error.
            if (values == null)
            {
                throw new System.ArgumentNullException(nameof(values));
            }

            // The values are copied, so later changes to the caller's sequence do not reach this
            // row.
            this._values = new List<object?>(values);
        }

        /// <inheritdoc/>
        public object? this[int index]
        {
            get
            {
                // A read past the end gives null rather than throwing, so a short row reads the
                // same as one padded with nulls.
                if (index < this._values.Count)
                {
                    return this._values[index];
                }

                // A missing value and a stored null cannot be told apart here.
                return null;
            }

            set
            {
                // Setting past the end pads the gap with nulls first, so writing index 3 on an
                // empty row leaves four values with the first three null.
                this.Insert(index, value);
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<object?> Values => this._values.ToList();

        /// <summary>
        /// Gets the string to display in the debugger.
        /// </summary>
        private string DebuggerDisplay
        {
            get
            {
                // ToStringSafe is used on each value because values may be null.
                return this._values.Join(", ", v => v.ToStringSafe());
            }
        }

        /// <summary>
        /// Insert the value into this DataRow.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        private void Insert(int index, object? value)
        {
            // Grows one null at a time until the index exists; a negative index adds nothing and
            // then throws on the assignment.
            while (this._values.Count <= index)
            {
                this._values.Add(null);
            }

            this._values[index] = value;
        }
    }

    /// <summary>
    /// A plain value datatable.
    /// </summary>
    public class DataTable : IDataTable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTable" /> class.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="rows">The rows.</param>
        public DataTable(IDataTableSchema schema, IEnumerable<IDataRow> rows)
        {
            // Neither argument is checked or copied; Rows stays whatever sequence was given and
            // may be lazy or read only once.
            this.Schema = schema;
            this.Rows = rows;
        }

        /// <inheritdoc/>
        public IDataTableSchema Schema { get; }

        /// <inheritdoc/>
        public IEnumerable<IDataRow> Rows { get; }
    }

    /// <summary>
    /// An exception indicating that a column could not be found in a datatable schema.
    /// </summary>
    public class DataTableSchemaColumnNotFoundException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableSchemaColumnNotFoundException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DataTableSchemaColumnNotFoundException(string message)
            : base(DataTableText.DataTableSchema_ColumnNotFound.FormatWith(message))
        {
        }
    }

    /// <summary>
    /// Extensions for <see cref="System.DBNull"/>.
    /// </summary>
    public static class DbNullExtensions
    {
        /// <summary>
        /// Checks if the given value is <see cref="System.DBNull"/> or null.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A value indicating whether the value is <see cref="System.DBNull"/> or null.</returns>
        public static bool IsDbNullOrNull([System.Diagnostics.CodeAnalysis.NotNullWhen(false)] this object? value)
        {
            // Treats a database null and a CLR null alike, so callers need only one check for a
            // missing value.
            return value == null || value is System.DBNull;
        }
    }
}
