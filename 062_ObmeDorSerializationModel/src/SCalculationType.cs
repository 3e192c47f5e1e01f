/*
 * Two calculation kinds, with Normal at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SCalculationType
    {
        Normal,
        TruncatedDate
    }
}
