namespace ObmeDor.UI.Models.Step.Rest;

[Localization.LocalizableEnum(typeof(EventEntityViewModelTagText))]
[Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum EventEntityViewModelTag
{
    SocialEvent,
    CulturalEvent,
    NaturalEvent
}
