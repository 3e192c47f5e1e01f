/*
 * Reports an error when a named parameter used by a time zone conversion is not string-typed. The
 * caller supplies the validation code, and the parameter name is the message argument.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionParameterHasValidDataTypeValidationRule : IValidationRule
    {
        private readonly IParameterResolver _parameterResolver;
        private readonly ParameterName _parameterName;

        public TimeZoneConversionParameterHasValidDataTypeValidationRule(IValidationContext validationContext, IParameterResolver parameterResolver, ValidationCode code, ParameterName parameterName)
        {
            _parameterResolver = parameterResolver;
            _parameterName = parameterName;
            Code = code;
            ValidationContext = validationContext;
        }

        public System.Enum Code { get; }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_parameterName);

        public bool? Validate()
        {
            // Only the parameter's data type is tested. A string parameter passes whatever its
            // value holds, and any other type fails. An unresolved parameter leaves the Maybe
            // empty, so the result comes from OrNullable.
            Maybe<IParameter> parameter = _parameterResolver.Resolve(_parameterName);

            return parameter.Select(p => p.DataType is StringDataType)
                            .OrNullable();
        }
    }
}
