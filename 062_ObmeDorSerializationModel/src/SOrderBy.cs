/*
 * Two ordering choices, with Key at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SOrderBy
    {
        Key,
        Name
    }
}
