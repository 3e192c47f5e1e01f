/*
 * Flags an error on the geocoding step when its configuration's subscription key is empty, and
 * passes only the step name to the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestGeocodingSubscriptionKeyIsNotEmptyValidationRule : IValidationRule
    {
        private readonly GeocodingConfiguration _configuration;

        public RestGeocodingSubscriptionKeyIsNotEmptyValidationRule(
            IValidationContext validationContext,
            GeocodingConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        /// <summary>
        /// Identifies this rule through its ValidationCode member. The message arguments below
        /// supply only the step name.
        /// </summary>
        public Enum Code => ValidationCode.RestGeocodingSubscriptionKeyIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Passes the IsNotEmpty verdict on SubscriptionKey straight through, with no other
            // check on the key's content.
            return _configuration.SubscriptionKey.IsNotEmpty();
        }
    }
}
