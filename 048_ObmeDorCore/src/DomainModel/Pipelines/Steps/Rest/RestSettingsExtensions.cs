/*
 * Gives callers an exhaustive switch over REST endpoint types, calling only the function that
 * matches RestEndpointType with that type's configuration.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public static class RestSettingsExtensions
    {
        /// <summary>
        /// All six functions must be supplied even though only one runs; the others are never
        /// invoked. An enum value outside the six named cases, such as an integer cast to
        /// RestEndpointType, throws ArgumentOutOfRangeException carrying that value instead of
        /// returning a default.
        /// </summary>
        [Pure]
        public static T MatchConfiguration<T>(
            this RestSettings settings,
            [InstantHandle] Func<GeocodingConfiguration, T> geocoding,
            [InstantHandle] Func<SentimentAnalysisConfiguration, T> sentimentAnalysis,
            [InstantHandle] Func<PIIDetectionConfiguration, T> piiDetection,
            [InstantHandle] Func<EntityRecognitionConfiguration, T> entityRecognition,
            [InstantHandle] Func<OpenAIConfiguration, T> openAI,
            [InstantHandle] Func<CustomRestConfiguration, T> custom) =>
            settings.RestEndpointType switch
            {
                RestEndpointType.Geocoding => geocoding.Invoke(settings.GeocodingConfiguration),
                RestEndpointType.SentimentAnalysis => sentimentAnalysis.Invoke(settings.SentimentAnalysisConfiguration),
                RestEndpointType.PIIDetection => piiDetection.Invoke(settings.PIIDetectionConfiguration),
                RestEndpointType.EntityRecognition => entityRecognition.Invoke(settings.EntityRecognitionConfiguration),
                RestEndpointType.OpenAI => openAI.Invoke(settings.OpenAIConfiguration),
                RestEndpointType.Custom => custom.Invoke(settings.CustomRestConfiguration),
                _ => throw new ArgumentOutOfRangeException(nameof(settings.RestEndpointType), settings.RestEndpointType, null)
            };
    }
}
