/*
 * Reports an error when a given time zone id is not one the time zone provider knows. Unlike the
 * parameter rules, it receives the id directly, and the caller chooses the validation code.
 */
using GarmeFen.Core;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionTimeZoneSupportedValidationRule : IValidationRule
    {
        private readonly BclTimeZoneId _timeZoneId;
        private readonly ITimeZoneProvider _timeZones;

        public TimeZoneConversionTimeZoneSupportedValidationRule(IValidationContext validationContext, ValidationCode code, BclTimeZoneId timeZoneId, ITimeZoneProvider timeZones)
        {
            _timeZoneId = timeZoneId;
            _timeZones = timeZones;
            Code = code;
            ValidationContext = validationContext;
        }

        public System.Enum Code { get; }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_timeZoneId);

        /// <summary>
        /// The result comes straight from the provider's Exists, a plain bool, so this rule returns
        /// true or false and never null.
        /// </summary>
        public bool? Validate()
            => _timeZones.Exists(_timeZoneId);
    }
}
