namespace ObmeDor.Core.Relational
{
    using System;
    using System.Collections.Generic;
    using Pelvazo.Collections;
    using Pelvazo.Text;

    /// <summary>
    /// The datatable schema.
    /// </summary>
    public class DataTableSchema : IDataTableSchema
    {
        /// <summary>
        /// The ordinal directory.
        /// </summary>
        private readonly IDictionary<string, int> _ordinals = new Dictionary<string, int>();

        /// <summary>
        /// The columns.
        /// </summary>
        private readonly List<DataRowColumn> _columns = new List<DataRowColumn>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableSchema"/> class.
        /// </summary>
        /// <param name="columns">The columns.</param>
        public DataTableSchema([Hyperion.Internal.InstantHandle] IEnumerable<DataRowColumn> columns)
        {
            if (columns == null)
            {
                throw new System.ArgumentNullException(nameof(columns));
            }

            // The columns are copied in and their positions become the ordinals, so order is fixed
            // at construction.
            this._columns.AddRange(columns);
            this._columns.ForEach((c, i) =>
            {
                // Names must be unique under the dictionary's default ordinal comparison, so names
                // differing only in case count as different columns.
                if (!this._ordinals.ContainsKey(c.ColumnName))
                {
                    this._ordinals.Add(c.ColumnName, i);
                }
                else
                {
                    // A repeated name aborts construction.
                    throw new DataTableSchemaDuplicateColumnException(c.ColumnName);
                }
            });
        }

        /// <inheritdoc/>
        public IReadOnlyList<DataRowColumn> Columns => this._columns;

        /// <inheritdoc/>
        public DataRowColumn this[int index] => this._columns[index];

        /// <inheritdoc/>
        public int Ordinal(string columnName)
        {
            // An unknown name throws; call HasColumn first when absence is expected.
            if (!this._ordinals.TryGetValue(columnName, out var ordinal))
            {
                throw new DataTableSchemaColumnNotFoundException(columnName);
            }

            return ordinal;
        }

        /// <inheritdoc/>
        public bool HasColumn(string columnName)
        {
            return this._ordinals.ContainsKey(columnName);
        }
    }

    /// <summary>
    /// The datatable schema duplicate column exception.
    /// </summary>
    public class DataTableSchemaDuplicateColumnException : Exception
    {
        public DataTableSchemaDuplicateColumnException(string columnName) => ColumnName = columnName;

        /// <summary>
        /// Gets the column name.
        /// </summary>
        public string ColumnName { get; }
    }
}
