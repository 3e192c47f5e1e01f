/*
 * Subtypes of the location entity category, from structures to continents.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum LocationEntityTag
    {
        Structural,
        Geological,
        GPE,
        City,
        State,
        CountryRegion,
        Continent
    }
}
