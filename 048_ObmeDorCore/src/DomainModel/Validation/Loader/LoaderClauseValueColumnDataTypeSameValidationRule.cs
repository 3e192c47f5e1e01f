/*
 * Serves as the base for warning-severity rules that compare the clause's column with the column
 * named by a column expression. It returns null when either name is missing or unresolved, when
 * the operator is unary, or when the checker finds the two data types incompatible. It gives a
 * verdict only for compatible pairs, and then it demands the exact same data type class.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderClauseValueColumnDataTypeSameValidationRule : IValidationRule
    {
        private readonly ColumnLoaderClauseExpression _expression;
        private readonly ISourceSchema _schema;
        private readonly ISourceDataTypeCompatibilityChecker _compatibilityChecker;

        public abstract System.Enum Code { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected LoaderClauseValueColumnDataTypeSameValidationRule(IValidationContext validationContext,
            ColumnLoaderClauseExpression expression, ISourceSchema schema,
            ISourceDataTypeCompatibilityChecker compatibilityChecker)
        {
            _expression = expression;
            _schema = schema;
            _compatibilityChecker = compatibilityChecker;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;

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
            // A unary operator has no value side to compare. Incompatible pairs also yield null
            // here rather than false.
            if (ValidationContext.LoaderFilterClause.Operator.IsUnary() || !_compatibilityChecker.AreCompatible(todoColumn.DataType, valueColumn.DataType))
            {
                return null;
            }
            // The rule compares runtime types, so two instances of the same data type class pass
            // even if their other properties differ. Two compatible but distinct data type classes
            // return false, which raises the warning.
            return todoColumn.DataType.GetType() == valueColumn.DataType.GetType();
        }
    }
}
