/*
 * Supplies the extra query parameters sent with a REST endpoint call. The endpoint's Match is
 * given a single handler, which returns a subscription key taken from an injected setting plus a
 * fixed API version and language.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Cryptography;

using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    /// <summary>
    /// Registered as one shared instance, so every caller uses the key setting injected when it was
    /// first resolved.
    /// </summary>
    [SingleInstance]
    public class EndpointAdditionalParameterProvider : IEndpointAdditionalParameterProvider
    {
        private readonly GeocodingSubscriptionKeySetting _geocodingSubscriptionKey;


        public EndpointAdditionalParameterProvider(GeocodingSubscriptionKeySetting geocodingSubscriptionKey)
        {
            _geocodingSubscriptionKey = geocodingSubscriptionKey;
        }
        
        public IReadOnlyList<RestQueryParameter> GetAdditionalParameters(IRestEndpoint endpoint)
        {
            // The geocoding argument is ignored; the same three parameters are returned for every
            // endpoint this handler receives.
            return endpoint.Match(geocoding => GeocodingAdditionalParameters);
        }

        private IReadOnlyList<RestQueryParameter> GeocodingAdditionalParameters
        {
            get
            {
                // A new array is built on each read, so the setting's Value is read again every
                // time the property is accessed.
                return new[]
                {
                    new RestQueryParameter("subscription-key", _geocodingSubscriptionKey.Value),
                    new RestQueryParameter("api-version", "1.0"),
                    new RestQueryParameter("language", "en-US")
                };
            }
        }
    }
}
