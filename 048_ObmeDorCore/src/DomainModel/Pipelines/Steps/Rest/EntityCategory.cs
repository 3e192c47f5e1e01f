/*
 * Entity categories used by REST steps; as the inline note says, Location means geographical
 * places.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum EntityCategory
    {
        Address,
        Numeric,
        Temporal,
        Event,
        Location, //Geographical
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
