/*
 * Fails with an error when a parameter clause expression's name resolves to no parameter. The
 * factory below builds this rule both for the local parameter operand and for a remote parameter
 * operand, each with its own expression.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ParameterClauseExpressionExistsValidationRule : IValidationRule
    {
        private readonly IParameterClauseExpression _parameterClauseExpression;
        private readonly IParameterResolver _parameterResolver;

        public ParameterClauseExpressionExistsValidationRule(IValidationContext validationContext,
                                                             IParameterClauseExpression parameterClauseExpression,
                                                             IParameterResolver parameterResolver)
        {
            _parameterClauseExpression = parameterClauseExpression;
            _parameterResolver = parameterResolver;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ParameterClauseExpressionDoesNotExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The name goes into the message whether or not it resolved.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_parameterClauseExpression.Name);

        public bool? Validate()
        {
            // Passes when the resolver yields at least one match; several matches for one name are
            // not flagged. The result is never null, so this rule always gives a verdict.
            return _parameterResolver.Resolve(_parameterClauseExpression.Name).Any();
        }
    }
}
