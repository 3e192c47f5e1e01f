/*
 * Checks that a column-typed value side of a loader filter clause names a column, and fails with
 * an error when that name is null or empty.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class LoaderClauseHasValueColumnValidationRule : IValidationRule
    {
        private readonly ColumnLoaderClauseExpression _expression;

        public LoaderClauseHasValueColumnValidationRule(
            IValidationContext validationContext,
            ColumnLoaderClauseExpression expression)
        {
            this._expression = expression;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceFilterClauseHasNoValueColumn;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Under a unary operator the rule passes without reading the expression, so a missing
            // value column is not reported for such clauses.
            if (this.ValidationContext.LoaderFilterClause.Operator.IsUnary())
            {
                return true;
            }

            // Both null and empty column names make this false.
            return !this._expression.ColumnName.IsNullOrEmpty();
        }
    }
}
