/*
 * Checks that a filter clause with a non-unary operator carries a non-empty value, whichever of
 * the three value expression kinds it holds.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Text;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueExistsValidationRule : IValidationRule {
        public FilterClauseValueExistsValidationRule(IValidationContext validationContext) => ValidationContext = validationContext;


        public Enum Code => ValidationCode.FilterClauseMissingValue;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();


        public bool? Validate() {
            // Unary operators pass, and so does a clause with no value expression at all.
            if (ValidationContext.FilterClause.Operator.IsUnary() || ValidationContext.FilterClause.ValueExpression == null) {
                return true;
            }

            // Match picks the test by expression kind: a column value needs a set ColumnId, a
            // literal needs a non-empty Value, and a parameter needs a non-empty Name.Value.
            return ValidationContext.FilterClause.ValueExpression.Match(column => column.Column.ColumnId != null,
                                                                        literal => literal.Value.IsNotEmpty(),
                                                                        parameter => parameter.Name.Value.IsNotEmpty());
        }
    }
}
