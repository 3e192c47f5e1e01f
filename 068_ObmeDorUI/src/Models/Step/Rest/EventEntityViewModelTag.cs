/*
 * Three event tags numbered by declaration order: SocialEvent 0, CulturalEvent 1, NaturalEvent 2.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(EventEntityViewModelTagText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum EventEntityViewModelTag
{
    SocialEvent,
    CulturalEvent,
    NaturalEvent
}
