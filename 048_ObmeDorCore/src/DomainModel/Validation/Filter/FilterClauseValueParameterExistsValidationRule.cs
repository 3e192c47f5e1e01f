/*
 * Checks that the parameter named as a filter clause's value is known to IParameterResolver, and
 * puts the parameter name in the error message.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Text;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueParameterExistsValidationRule : IValidationRule {
        private readonly FilterParameterClauseExpression _expression;
        private readonly IParameterResolver _parameterResolver;


        public FilterClauseValueParameterExistsValidationRule(IValidationContext validationContext,
                                                              FilterParameterClauseExpression expression,
                                                              IParameterResolver parameterResolver) {
            _expression = expression;
            _parameterResolver = parameterResolver;
            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.FilterClauseMissingValueParameter;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_expression.Name.Value);


        public bool? Validate() {
            // A null or empty name gives null, not false; FilterClauseValueExistsValidationRule is
            // the rule that checks Name.Value for emptiness.
            if (_expression.Name.Value.IsNullOrEmpty()) {
                return null;
            }

            // Unary operators pass even when the name matches no parameter. Otherwise the rule
            // passes when Resolve yields at least one match.
            return ValidationContext.FilterClause.Operator.IsUnary() ||
                   _parameterResolver.Resolve(_expression.Name).Any();
        }
    }
}
