/*
 * Warns when a loader filter clause uses the In operator. The warning's code names the case where
 * two source columns are compared, and its message carries the localized names of In and Equal.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class TwoSourceColumnsAreComparedUsingInOperatorClauseExpressionValidationRule : IValidationRule
    {
        public TwoSourceColumnsAreComparedUsingInOperatorClauseExpressionValidationRule(
            IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.TwoSourceColumnsComparedWithInOperator;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;

        /// <summary>
        /// The arguments are ordered as the localized In text first, then the localized Equal text.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(OperatorType.In.GetLocalized())
                .Add(OperatorType.Equal.GetLocalized());

        public bool? Validate()
        {
            // Any operator other than In passes; the clause's operands are not examined here.
            return
                this.ValidationContext.LoaderFilterClause.Operator
                != OperatorType.In;
        }
    }
}
