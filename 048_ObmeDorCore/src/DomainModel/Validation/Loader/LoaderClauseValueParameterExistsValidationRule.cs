/*
 * Checks that a parameter named on the value side of a loader filter clause can be resolved.
 * Validate first screens out an unnamed parameter, then a unary operator, and only then asks the
 * parameter resolver for matches. The parameter's name is also the single message argument.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public class LoaderClauseValueParameterExistsValidationRule : IValidationRule
    {
        private readonly ParameterLoaderClauseExpression _expression;
        private readonly IParameterResolver _parameterResolver;

        public LoaderClauseValueParameterExistsValidationRule(
            IValidationContext validationContext,
            ParameterLoaderClauseExpression expression,
            IParameterResolver parameterResolver)
        {
            this._expression = expression;
            this._parameterResolver = parameterResolver;

            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceFilterClauseMissingValueParameter;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(
                this._expression.Name.Value);

        public bool? Validate()
        {
            // A null or empty name yields null rather than false, so this rule does not fail on
            // it; the value-exists rule is the one that tests for empty parameter names.
            if (this._expression.Name.Value.IsNullOrEmpty())
            {
                return null;
            }

            if (this.ValidationContext.LoaderFilterClause.Operator.IsUnary())
            {
                return true;
            }

            // The clause passes when the resolver returns at least one match; an empty sequence
            // fails it.
            var foundParameters = this._parameterResolver.Resolve(this._expression.Name);
            return foundParameters.Any();
        }
    }
}
