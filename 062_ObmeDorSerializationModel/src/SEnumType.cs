/*
 * Two enum kinds, with Integer at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SEnumType
    {
        Integer,
        String
    }
}
