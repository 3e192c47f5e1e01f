/*
 * Checks that the value of a parameter used in a loader filter clause converts to the data type of
 * the filtered source column under the clause's operator. Validate looks up the column in the
 * source schema and the parameter by name. It returns null when the clause has no column name or
 * either lookup finds nothing. On a full check it stores the judge's value and a friendly type
 * name in fields that MessageArguments reads, so the message reflects the latest Validate call.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using System;
    using Pipelines.Loaders.Filter;
    using Parameters;
    using Source;
    using Pelvazo.Collections;

    internal class LoaderClauseValueParameterDataTypeValidationRule : IValidationRule
    {
        private readonly ParameterLoaderClauseExpression _expression;
        private readonly ISourceSchema _schema;
        private readonly IParameterResolver _parameterResolver;
        private readonly IOperatorAwareCanConvertSourceValueJudge _canConvertSourceValueJudge;
        private readonly IFriendlySourceDataTypeNameProvider _sourceDataTypeNameProvider;

        /// <summary>
        /// Both stay null until Validate reaches the judge, so MessageArguments read earlier passes
        /// null values.
        /// </summary>
        private string _failedValue;
        private string _dataType;

        public LoaderClauseValueParameterDataTypeValidationRule(
            IValidationContext validationContext,
            ParameterLoaderClauseExpression expression,
            ISourceSchema schema,
            IParameterResolver parameterResolver,
            IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge,
            IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider)
        {
            _expression = expression;
            _schema = schema;
            _parameterResolver = parameterResolver;
            _canConvertSourceValueJudge = canConvertSourceValueJudge;
            _sourceDataTypeNameProvider = sourceDataTypeNameProvider;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.SourceFilterClauseValueParameterDataTypeInvalid;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty.Add(_failedValue).Add(_dataType);

        public bool? Validate()
        {
            // The filter clause comes from the context, not the constructor; without a column name
            // there is nothing to check against.
            if (this.ValidationContext.LoaderFilterClause.ColumnName == null)
            {
                return null;
            }

            SourceSchemaColumn schemaColumn = this._schema.GetColumn(this.ValidationContext.LoaderFilterClause.ColumnName);
            if (schemaColumn == null)
            {
                return null;
            }

            // A name that does not resolve yields null, and the rule abstains rather than fails.
            IParameter parameter = this._parameterResolver.Resolve(this._expression.Name).OrNull();
            if (parameter == null)
            {
                return null;
            }
            
            // The operator is passed too, so the same value may convert under one operator and not
            // under another.
            CanConvertSourceValueVerdict verdict = this._canConvertSourceValueJudge.CanConvertValue(
                parameter.Value,
                schemaColumn.DataType,
                this.ValidationContext.LoaderFilterClause.Operator);

            this._dataType = this._sourceDataTypeNameProvider.GenerateDataTypeName(schemaColumn.DataType);
            
            // The message gets the value reported by the judge, not the raw parameter value.
            this._failedValue = verdict.Value;

            return verdict.CanConvert;
        }
    }
}
