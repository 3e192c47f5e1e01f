namespace ObmeDor.UI.Models.Step.Rest;

[Localization.LocalizableEnum(typeof(LocationEntityViewModelTagText))]
[Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum LocationEntityViewModelTag
{
    Structural,
    Geological,
    GPE,
    City,
    State,
    CountryRegion,
    Continent
}
