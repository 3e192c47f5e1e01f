/*
 * Translates a core REST endpoint type into the UI view type of the same name through a switch,
 * giving view code a UI-side value for each endpoint kind.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.UI.Models.Step.Rest
{
    public static class RestEndpointViewTypeHelper
    {
        public static RestEndpointViewType FromEndpointType(RestEndpointType endpointType)
        {
            switch (endpointType)
            {
                case RestEndpointType.Geocoding:
                    return RestEndpointViewType.Geocoding;
                case RestEndpointType.SentimentAnalysis:
                    return RestEndpointViewType.SentimentAnalysis;
                case RestEndpointType.PIIDetection:
                    return RestEndpointViewType.PIIDetection;
                case RestEndpointType.EntityRecognition:
                    return RestEndpointViewType.EntityRecognition;
                case RestEndpointType.OpenAI:
                    return RestEndpointViewType.OpenAI;
                case RestEndpointType.Custom:
                    return RestEndpointViewType.Custom;
                default:
                    // Any value without a case, such as a new endpoint type or an integer cast to
                    // the enum, throws here instead of falling back to a default view type.
                    throw new ArgumentOutOfRangeException(nameof(endpointType), endpointType, null);
            }
        }
    }
}
