/*
 * Twelve PII categories numbered by position, from Person at 0 to CreditCardNumber at 11.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPIICategory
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
