/*
 * Six endpoint kinds, Geocoding 0 through Custom 5; a zero or uninitialised value reads as
 * Geocoding.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(RestEndpointViewTypeText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum RestEndpointViewType
{
    Geocoding,
    SentimentAnalysis,
    PIIDetection,
    EntityRecognition,
    OpenAI,
    Custom
}
