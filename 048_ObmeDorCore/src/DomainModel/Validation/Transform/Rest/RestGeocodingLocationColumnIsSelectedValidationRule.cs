/*
 * Error-severity rule that passes only when the geocoding configuration has a LocationInputColumn
 * reference, without checking that it resolves or has a suitable type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestGeocodingLocationColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly GeocodingConfiguration _configuration;

        public RestGeocodingLocationColumnIsSelectedValidationRule(IValidationContext validationContext, GeocodingConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestGeocodingLocationColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Only the step name is passed; with no column selected there is no column name to show.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(this.ValidationContext.Step.Name);

        public bool? Validate()
        {
            return _configuration.LocationInputColumn != null;
        }
    }
}
