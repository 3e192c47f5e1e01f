/*
 * Seven location tags numbered by order, Structural 0 through Continent 6; adding one in the
 * middle renumbers the later tags.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(LocationEntityViewModelTagText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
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
