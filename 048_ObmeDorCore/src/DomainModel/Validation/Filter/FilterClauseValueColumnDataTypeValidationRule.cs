/*
 * Checks that, when a filter clause compares its column with another column, the two columns' data
 * types are compatible. Both columns are resolved against the same pipeline table schema, and the
 * injected ICompatibleDataTypesForFilterJudge makes the decision. If either column cannot be
 * resolved, the rule returns null rather than a verdict.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Utilities;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueColumnDataTypeValidationRule : IValidationRule {
        /// <summary>
        /// The value side of the clause: the column that the clause's own column is compared
        /// against.
        /// </summary>
        private readonly FilterColumnClauseExpression _expression;
        private readonly IPipelineTableSchema _schema;
        private readonly ICompatibleDataTypesForFilterJudge _compatibleDataTypesJudge;


        public FilterClauseValueColumnDataTypeValidationRule(IValidationContext validationContext,
                                                             FilterColumnClauseExpression expression,
                                                             IPipelineTableSchema schema,
                                                             ICompatibleDataTypesForFilterJudge compatibleDataTypesJudge) {
            _expression = expression;
            _schema = schema;
            _compatibleDataTypesJudge = compatibleDataTypesJudge;
            ValidationContext = validationContext;
        }


        public System.Enum Code => ValidationCode.FilterClauseValueColumnDataTypeInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();


        public bool? Validate() {
            var column = ValidationContext.FilterClause.Column.Safe(c => c.Resolve(_schema));

            if (column == null) {
                return null;
            }

            // The value column is resolved only after the clause column has been found, so a
            // missing clause column returns null before this lookup happens.
            var valueColumn = _expression.Column.Resolve(_schema);

            // A unary operator passes whatever the value column's type. Otherwise the judge
            // decides from the two DataTypes, in the order clause column first and value column
            // second.
            return valueColumn == null ? (bool?)null : IsUnary() || _compatibleDataTypesJudge.AreCompatible(column.DataType, valueColumn.DataType);
        }

        private bool IsUnary() => ValidationContext.FilterClause.Operator.IsUnary();
    }
}
