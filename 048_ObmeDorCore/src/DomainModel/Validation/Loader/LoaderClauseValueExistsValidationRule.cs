/*
 * Checks that the value side of a loader filter clause is filled in, whichever of three forms it
 * takes: a column, a literal or a parameter. Match dispatches to the lambda for the expression's
 * form, and each lambda tests the field that carries that form's value.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class LoaderClauseValueExistsValidationRule : IValidationRule
    {
        private readonly ILoaderClauseExpression _expression;

        public LoaderClauseValueExistsValidationRule(
            IValidationContext validationContext,
            ILoaderClauseExpression expression)
        {
            this._expression = expression;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceFilterClauseMissingValue;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // A unary operator or a null expression both count as a pass, so a clause with no
            // value side at all is never failed by this rule.
            if (this.ValidationContext.LoaderFilterClause.Operator.IsUnary() ||
                this._expression == null)
            {
                return true;
            }

            // For a parameter, the Value string inside Name is tested, not the Name object itself.
            return
                this._expression.Match(
                    column => column.ColumnName.IsNotEmpty(),
                    literal => literal.Value.IsNotEmpty(),
                    parameter => parameter.Name.Value.IsNotEmpty());
        }
    }
}
