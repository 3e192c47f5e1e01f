/*
 * Checks that a column reference carries a column id and fails with an error when the id is null;
 * the message has no arguments.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ColumnClauseExpressionHasColumnValidationRule : IValidationRule
    {
        private readonly IColumnReference _columnReference;

        public ColumnClauseExpressionHasColumnValidationRule(IValidationContext validationContext, IColumnReference columnReference)
        {
            _columnReference = columnReference;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ColumnClauseExpressionHasNoColumn;

        public IValidationContext ValidationContext {get;}

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Only the presence of an id is tested here, not whether it names a column in any
            // schema.
            return _columnReference.ColumnId != null;
        }
    }
}
