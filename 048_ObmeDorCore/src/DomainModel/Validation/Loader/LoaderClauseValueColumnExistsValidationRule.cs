/*
 * Serves as the base for rules checking that the column named by a column expression exists in the
 * source schema. Subclasses set the code, severity and message arguments, and they can read the
 * expression through the protected field.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderClauseValueColumnExistsValidationRule : IValidationRule
    {
        private readonly ISourceSchema _schema;
        protected readonly ColumnLoaderClauseExpression Expression;

        public abstract System.Enum Code { get; }
        public abstract Severity Severity { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected LoaderClauseValueColumnExistsValidationRule(IValidationContext validationContext, ColumnLoaderClauseExpression expression,
            ISourceSchema schema)
        {
            _schema = schema;
            Expression = expression;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public bool? Validate()
        {
            // A unary operator takes no value, so the rule passes before the expression's column
            // name is even inspected.
            if (ValidationContext.LoaderFilterClause.Operator.IsUnary())
            {
                return true;
            }
            // An absent name gives null here, not false.
            if (Expression.ColumnName.IsNullOrEmpty())
            {
                return null;
            }
            return _schema.HasColumn(Expression.ColumnName);
        }
    }
}
