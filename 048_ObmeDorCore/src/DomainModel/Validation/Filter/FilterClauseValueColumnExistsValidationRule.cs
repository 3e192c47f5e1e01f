/*
 * Checks that the column chosen as a filter clause's comparison value still resolves in the
 * pipeline table schema, and names that column in the error message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueColumnExistsValidationRule : IValidationRule {
        private readonly FilterColumnClauseExpression _expression;
        private readonly IPipelineTableSchema _schema;


        public FilterClauseValueColumnExistsValidationRule(IValidationContext validationContext,
                                                           FilterColumnClauseExpression expression,
                                                           IPipelineTableSchema schema) {
            _expression = expression;
            _schema = schema;
            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.FilterClauseMissingValueColumn;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_expression.Column.Name);


        public bool? Validate() {
            // Unary operators pass outright, so a value column left on such a clause is never
            // looked up.
            if (ValidationContext.FilterClause.Operator.IsUnary()) {
                return true;
            }

            // An unset value column (null ColumnId) gives null rather than false.
            // FilterClauseValueHasColumnValidationRule is the rule that fails on a null ColumnId.
            if (_expression.Column.ColumnId == null) {
                return null;
            }

            return _expression.Column.Resolve(_schema) != null;
        }
    }
}
