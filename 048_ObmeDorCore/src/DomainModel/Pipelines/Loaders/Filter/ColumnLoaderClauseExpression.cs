namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// A loader clause expression to filter on data table columns.
    /// </summary>
    public class ColumnLoaderClauseExpression : ILoaderClauseExpression
    {
        /// <summary>
        /// Initializes a <see cref="ColumnLoaderClauseExpression"/>.
        /// </summary>
        /// <param name="columnName">The columns name.</param>
        public ColumnLoaderClauseExpression(string columnName)
        {
            // No null check is made, so the name is stored exactly as passed.
            ColumnName = columnName;
        }

        /// <summary>
        /// The columns name.
        /// </summary>
        public string ColumnName { get; set; }

        /// <inheritdoc />
        public ILoaderClauseExpression Clone()
        {
            return new ColumnLoaderClauseExpression(ColumnName);
        }
    }
}
