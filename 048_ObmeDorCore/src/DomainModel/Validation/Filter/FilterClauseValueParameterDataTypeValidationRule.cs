/*
 * Checks that the current value of a named parameter can be converted to the data type of the
 * filter clause's column, using the operator-aware judge. The column comes from the pipeline table
 * schema and the parameter from IParameterResolver, and the rule returns null if either is
 * missing. Validate records the failing value and the column's DataType, which MessageArguments
 * then formats, so that property depends on a completed Validate call that reached the judge.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueParameterDataTypeValidationRule : IValidationRule {
        private readonly FilterParameterClauseExpression _expression;
        private readonly IPipelineTableSchema _schema;
        private readonly IParameterResolver _parameterResolver;
        private readonly IOperatorAwareCanConvertValueJudge _judge;
        private string _failedValue;
        /// <summary>
        /// This field holds the DataType itself, and MessageArguments reads FriendlyName from it.
        /// It must therefore be set by Validate before MessageArguments is read.
        /// </summary>
        private DataType _dataType;


        public FilterClauseValueParameterDataTypeValidationRule(IValidationContext validationContext,
                                                                FilterParameterClauseExpression expression,
                                                                IPipelineTableSchema schema,
                                                                IParameterResolver parameterResolver,
                                                                IOperatorAwareCanConvertValueJudge judge) {
            _expression = expression;
            _schema = schema;
            _parameterResolver = parameterResolver;
            _judge = judge;
            ValidationContext = validationContext;
        }


        public Enum Code => ValidationCode.FilterClauseValueParameterDataTypeInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;


        public IStringFormatArguments MessageArguments =>
            StringFormatArguments.Empty
                                 .Add(_failedValue)
                                 .Add(_dataType.FriendlyName);


        public bool? Validate() {
            var column = ValidationContext.FilterClause.Column.Safe(c => c.Resolve(_schema));

            if (column == null) {
                return null;
            }

            // OrNull turns the resolver's result into null when no parameter has this name;
            // FilterClauseValueParameterExistsValidationRule is the rule that fails on an unknown
            // name.
            var maybeParameter = _parameterResolver.Resolve(_expression.Name).OrNull();

            if (maybeParameter == null) {
                return null;
            }

            // The parameter's current value is judged, so the result can change when the
            // parameter's value changes, even if the clause stays the same.
            var verdict = _judge.CanConvertValue(maybeParameter.Value, column.DataType, ValidationContext.FilterClause.Operator);
            _dataType = column.DataType;
            _failedValue = verdict.Value;

            return verdict.CanConvert;
        }
    }
}
