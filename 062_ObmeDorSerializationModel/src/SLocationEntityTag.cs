/*
 * Seven location tags numbered by position, from Structural at 0 to Continent at 6.
 */
namespace ObmeDor.SerializationModel
{
    public enum SLocationEntityTag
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
