/*
 * Checks that a literal value typed into a filter clause can be converted to the data type of the
 * clause's column. IOperatorAwareCanConvertValueJudge makes the decision, with the operator taken
 * into account. Validate must run before MessageArguments is read, because Validate fills in the
 * failing value and the type name that the message shows.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Text;
using Pelvazo.Utilities;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueLiteralDataTypeValidationRule : IValidationRule {
        private readonly FilterLiteralClauseExpression _expression;
        private readonly IPipelineTableSchema _schema;
        private readonly IOperatorAwareCanConvertValueJudge _canConvertValueJudge;
        /// <summary>
        /// Both fields are set only when the judge is consulted. They stay null before that, and
        /// also after a run that returns null, so MessageArguments then formats nulls.
        /// </summary>
        private string _failedValue;
        private string _dataType;


        public FilterClauseValueLiteralDataTypeValidationRule(IValidationContext validationContext,
                                                              FilterLiteralClauseExpression expression,
                                                              IPipelineTableSchema schema,
                                                              IOperatorAwareCanConvertValueJudge canConvertValueJudge) {
            _expression = expression;
            _schema = schema;
            _canConvertValueJudge = canConvertValueJudge;
            ValidationContext = validationContext;
        }


        public System.Enum Code => ValidationCode.FilterClauseValueDataTypeInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;


        public IStringFormatArguments MessageArguments =>
            StringFormatArguments.Empty
                                 .Add(_failedValue)
                                 .Add(_dataType);


        public bool? Validate() {
            var column = ValidationContext.FilterClause.Column.Safe(c => c.Resolve(_schema));

            // There is no verdict when the column cannot be resolved or the literal is null or
            // empty; FilterClauseValueExistsValidationRule checks the literal for emptiness.
            if (column == null || _expression.Value.IsNullOrEmpty()) {
                return null;
            }

            var verdict = _canConvertValueJudge.CanConvertValue(_expression.Value, column.DataType, ValidationContext.FilterClause.Operator);
            // The message shows the verdict's Value, as returned by the judge, rather than the
            // literal itself.
            _failedValue = verdict.Value;
            _dataType = column.DataType.FriendlyName;

            return verdict.CanConvert;
        }
    }
}
