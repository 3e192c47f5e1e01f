namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// A literal loader clause expression to filter on non data table columns.
    /// </summary>
    public class LiteralLoaderClauseExpression : ILoaderClauseExpression
    {
        /// <summary>
        /// Initializes a <see cref="LiteralLoaderClauseExpression"/>.
        /// </summary>
        /// <param name="value">The literal value to filter on.</param>
        public LiteralLoaderClauseExpression(string value)
        {
            // Value is stored as a serialized string; date bounds arrive already converted by the
            // timestamp converter.
            Value = value;
        }

        /// <summary>
        /// The literal value.
        /// </summary>
        public string Value { get; set; }

        /// <inheritdoc />
        public ILoaderClauseExpression Clone()
        {
            return new LiteralLoaderClauseExpression(Value);
        }
    }
}
