namespace ObmeDor.UI.Models.Step.Rest;

[Localization.LocalizableEnum(typeof(RestEndpointViewTypeText))]
[Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum RestEndpointViewType
{
    Geocoding,
    SentimentAnalysis,
    PIIDetection,
    EntityRecognition,
    OpenAI,
    Custom
}
