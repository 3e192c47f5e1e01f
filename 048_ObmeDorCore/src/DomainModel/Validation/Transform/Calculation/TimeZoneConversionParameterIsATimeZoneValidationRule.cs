/*
 * Checks that a string parameter names a time zone the time zone provider knows. The parameter is
 * resolved and kept only if it is string-typed. Its value is then used as a time zone id for the
 * lookup. When the value equals the marker id for using the model's own time zone, the value of
 * the model's time zone parameter is looked up instead.
 */
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionParameterIsATimeZoneValidationRule : IValidationRule
    {
        private readonly IParameterResolver _parameterResolver;
        private readonly ParameterName _parameterName;
        private readonly ITimeZoneProvider _timeZones;

        public TimeZoneConversionParameterIsATimeZoneValidationRule(IValidationContext validationContext, IParameterResolver parameterResolver, ValidationCode code, ParameterName parameterName, ITimeZoneProvider timeZones)
        {
            _parameterResolver = parameterResolver;
            _parameterName = parameterName;
            _timeZones = timeZones;
            Code = code;
            ValidationContext = validationContext;
        }

        public System.Enum Code { get; }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_parameterName);

        public bool? Validate()
        {
            // A parameter of any other type is filtered out here, so this rule gives no true or
            // false for it. That type check is what
            // TimeZoneConversionParameterHasValidDataTypeValidationRule tests.
            Maybe<IParameter> parameter = _parameterResolver.Resolve(_parameterName).Where(p => p.DataType is StringDataType);
            // Example: a value equal to UseModelTimeZoneParameter.Id sends the lookup to the model
            // time zone parameter. If that parameter cannot be resolved, Or(false) makes the rule
            // fail rather than give no verdict.
            var localParameter = parameter.Select(p => p.Value == UseModelTimeZoneParameter.Id
                                                         ?  _parameterResolver.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone))
                                                                              .Select(modelTimeZone => _timeZones.Exists(new BclTimeZoneId(modelTimeZone.Value)))
                                                                              .Or(false)
                                                         : _timeZones.Exists(new BclTimeZoneId(p.Value)));

            return localParameter.OrNullable();
        }
    }
}
