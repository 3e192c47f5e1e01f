/*
 * Fails with an error when a parameter's value cannot be converted to the data type of the column
 * it is compared with, under the given operator. Validate resolves the column in the schema and
 * the parameter by name, then asks the judge whether the value converts. It stores the failing
 * value and the column type in fields that the message arguments read later. MessageArguments
 * therefore depends on Validate having reached the judge step first.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ParameterColumnClauseExpressionValidationRule : IValidationRule
    {
        private readonly IOperatorAwareCanConvertValueJudge _judge;
        private readonly IPipelineTableSchema _schema;
        private readonly IParameterClauseExpression _parameterClauseExpression;
        private readonly IColumnReference _columnReference;
        private readonly IParameterResolver _parameterResolver;
        private readonly OperatorType _operatorType;
        /// <summary>
        /// Set by Validate from the judge's verdict and read by MessageArguments. It stays null
        /// until the judge has run.
        /// </summary>
        private string _failedValue;
        /// <summary>
        /// Stays null until Validate reaches the judge, so reading MessageArguments before then
        /// dereferences null.
        /// </summary>
        private DataType _dataType;

        public ParameterColumnClauseExpressionValidationRule(IValidationContext validationContext,
                                                             IOperatorAwareCanConvertValueJudge judge,
                                                             IPipelineTableSchema schema,
                                                             IParameterClauseExpression parameterClauseExpression,
                                                             IColumnReference columnReference,
                                                             IParameterResolver parameterResolver,
                                                             OperatorType operatorType)
        {
            _judge = judge;
            _schema = schema;
            _parameterClauseExpression = parameterClauseExpression;
            _columnReference = columnReference;
            _parameterResolver = parameterResolver;
            _operatorType = operatorType;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseIncompatibleParameterColumnExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_failedValue).Add(_dataType.FriendlyName);

        public bool? Validate()
        {
            // No verdict when the column reference does not resolve in the given schema.
            var column = _columnReference.Resolve(_schema);

            if (column == null)
            {
                return null;
            }

            var parameter = Maybe.OrNull(_parameterResolver.Resolve(_parameterClauseExpression.Name));

            // A missing parameter gives no verdict. The factory pairs this rule with
            // ParameterClauseExpressionExistsValidationRule, which reports the missing name.
            if (parameter == null)
            {
                return null;
            }

            // The judge receives the parameter value, the column's data type and the operator
            // given to the constructor. Its verdict carries both the outcome and the value text
            // shown in the message.
            var verdict = _judge.CanConvertValue(parameter.Value, column.DataType, _operatorType);
            // Both fields are written whether conversion succeeds or fails, so they hold the
            // latest verdict even after a pass.
            _dataType = column.DataType;
            _failedValue = verdict.Value;

            return verdict.CanConvert;
        }
    }
}
