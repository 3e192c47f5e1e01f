/*
 * Fails when the column expression used as a filter clause's value has no column selected, that
 * is, when its ColumnId is null.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    public class FilterClauseValueHasColumnValidationRule : IValidationRule {
        private readonly FilterColumnClauseExpression _expression;


        public FilterClauseValueHasColumnValidationRule(IValidationContext validationContext, FilterColumnClauseExpression expression) {
            _expression = expression;
            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.FilterClauseHasNoValueColumn;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();


        /// <summary>
        /// This rule never returns null and ignores the operator, so even a unary clause fails when
        /// it holds an unset column expression.
        /// </summary>
        public bool? Validate() => _expression.Column.ColumnId != null;
    }
}
