/*
 * Fourteen entity categories numbered by position, from Address at 0 to Skill at 13, so inserting
 * one shifts all later values.
 */
namespace ObmeDor.SerializationModel
{
    public enum SEntityCategory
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
}
