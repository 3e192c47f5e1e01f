/*
 * Categories of personally identifiable information used by REST steps, from names and contacts to
 * card numbers.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum PIICategory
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
}
