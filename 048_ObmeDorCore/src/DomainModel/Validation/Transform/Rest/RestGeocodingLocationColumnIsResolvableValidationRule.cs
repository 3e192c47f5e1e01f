/*
 * Passes when the location input column chosen for a geocoding step resolves against the input
 * schema given at construction, meaning Resolve returns non-null; the column name and then the
 * step name are the message arguments.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestGeocodingLocationColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly GeocodingConfiguration _configuration;
        private readonly IPipelineTableSchema _inputSchema;

        public RestGeocodingLocationColumnIsResolvableValidationRule(IValidationContext validationContext, GeocodingConfiguration configuration, IPipelineTableSchema inputSchema)
        {
            _configuration = configuration;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestGeocodingLocationColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_configuration.LocationInputColumn.Name,
            ValidationContext.Step.Name);

        public bool? Validate()
        {
            // The check runs inside SafeNullable, so the result is a bool?; a missing selection is
            // left to the separate LocationColumnIsSelected rule.
            return _configuration.LocationInputColumn.SafeNullable(reference => reference.Resolve(_inputSchema) != null);
        }
    }
}
