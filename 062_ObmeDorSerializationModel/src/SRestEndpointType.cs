/*
 * Six REST endpoint kinds numbered by position, from Geocoding at 0 to Custom at 5.
 */
namespace ObmeDor.SerializationModel;

public enum SRestEndpointType
{
    Geocoding,
    SentimentAnalysis,
    PIIDetection,
    EntityRecognition,
    OpenAI,
    Custom
}
