/*
 * Always fails with an error coded as a parameter compared with a literal. The factory creates it
 * only when a parameter faces a literal or another parameter, so its presence alone reports the
 * problem.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ParameterComparedToColumnValidationRule : IValidationRule
    {
        public ParameterComparedToColumnValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseParameterComparedWithLiteral;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // The result is a constant false: whether this rule fails depends only on whether the
            // factory builds it.
            return false;
        }
    }
}
