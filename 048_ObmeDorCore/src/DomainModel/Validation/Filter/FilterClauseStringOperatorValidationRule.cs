/*
 * Rejects a string-only operator on a filter clause whose column, resolved against the pipeline
 * table schema, is not of a string data type; the error message carries the operator's localized
 * name.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseStringOperatorValidationRule : IValidationRule {
        private readonly IPipelineTableSchema _schema;


        public FilterClauseStringOperatorValidationRule(IValidationContext validationContext, IPipelineTableSchema schema) {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.FilterClauseColumnOperatorInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.FilterClause.Operator.GetLocalized());


        public bool? Validate() {
            var column = ValidationContext.FilterClause.Column.Safe(c => c.Resolve(_schema));

            // An unresolved column yields null instead of true or false. Otherwise any operator
            // that is not a string operator passes, and a string operator passes only when the
            // column's DataType is a StringDataType; for example, a string operator on a column of
            // any other data type returns false.
            return column == null ? (bool?)null : !ValidationContext.FilterClause.Operator.IsStringOperator() || column.DataType is StringDataType;
        }
    }
}
