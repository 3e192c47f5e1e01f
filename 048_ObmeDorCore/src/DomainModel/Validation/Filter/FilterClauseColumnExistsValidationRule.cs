/*
 * Checks that the column a filter clause refers to can be resolved in the pipeline table schema,
 * reporting an error that names the column when it cannot.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseColumnExistsValidationRule : IValidationRule {
        private readonly IPipelineTableSchema _schema;


        public FilterClauseColumnExistsValidationRule(IValidationContext validationContext, IPipelineTableSchema schema) {
            _schema = schema;
            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.FilterClauseMissingColumn;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.FilterClause.Column.Name);


        public bool? Validate() {
            // A clause with no column chosen yet (null ColumnId) yields null instead of true or
            // false, so only a column that was actually set is judged; a set id that Resolve
            // cannot find gives false.
            if (ValidationContext.FilterClause.Column.ColumnId == null) {
                return null;
            }

            return ValidationContext.FilterClause.Column.Resolve(_schema) != null;
        }
    }
}
