/*
 * Kinds of REST endpoint a step can use, including a custom one.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum RestEndpointType
    {
        Geocoding,
        SentimentAnalysis,
        PIIDetection,
        EntityRecognition,
        OpenAI,
        Custom
    }
}
