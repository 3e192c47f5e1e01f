/*
 * Twelve PII categories, Person 0 through CreditCardNumber 11, each numbered by its position in
 * the list.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(PIIViewModelCategoryText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum PIIViewModelCategory
{
    Person,
    PersonType,
    PhoneNumber,
    Organization,
    Address,
    Email,
    URL,
    IPAddress,
    DateTime,
    Age,
    SWIFTCode,
    CreditCardNumber
}
