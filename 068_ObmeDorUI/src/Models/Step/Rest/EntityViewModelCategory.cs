/*
 * Fourteen entity categories, Address (0) to Skill (13); each value is its position, so reordering
 * members changes the numbers they carry.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(EntityViewModelCategoryText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum EntityViewModelCategory
{
    Address,
    Numeric,
    Temporal,
    Event,
    Location,
    Organization,
    Person,
    PersonType,
    Email,
    URL,
    IP,
    PhoneNumber,
    Product,
    Skill
}
