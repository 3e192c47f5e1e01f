/*
 * Serves as the base for error-severity rules requiring that the column named by a column
 * expression has a data type the injected checker accepts as compatible with the clause's column.
 * The result is null when the clause's column name is missing or when either column name cannot be
 * resolved in the schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderClauseValueColumnDataTypeValidationRule : IValidationRule
    {
        private readonly ColumnLoaderClauseExpression _expression;
        private readonly ISourceSchema _schema;
        private readonly ISourceDataTypeCompatibilityChecker _compatibilityChecker;

        public abstract System.Enum Code { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected LoaderClauseValueColumnDataTypeValidationRule(IValidationContext validationContext,
            ColumnLoaderClauseExpression expression, ISourceSchema schema,
            ISourceDataTypeCompatibilityChecker compatibilityChecker)
        {
            _expression = expression;
            _schema = schema;
            _compatibilityChecker = compatibilityChecker;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public bool? Validate()
        {
            if (ValidationContext.LoaderFilterClause.ColumnName == null)
            {
                return null;
            }
            var todoColumn = _schema.GetColumn(ValidationContext.LoaderFilterClause.ColumnName);
            if (todoColumn == null)
            {
                return null;
            }
            var valueColumn = _schema.GetColumn(_expression.ColumnName);
            if (valueColumn == null)
            {
                return null;
            }
            // A unary operator passes regardless of the value column. Because of short-circuit
            // evaluation, the checker is called only for non-unary operators. The checker receives
            // the clause column's type first and the value column's type second, and its answer
            // becomes the result.
            return ValidationContext.LoaderFilterClause.Operator.IsUnary() || _compatibilityChecker.AreCompatible(todoColumn.DataType,
                valueColumn.DataType);
        }
    }
}
