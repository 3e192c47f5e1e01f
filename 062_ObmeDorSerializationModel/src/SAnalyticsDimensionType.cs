/*
 * Two dimension kinds, with Regular at 0 as the default and Date at 1.
 */
namespace ObmeDor.SerializationModel
{
    public enum SAnalyticsDimensionType
    {
        Regular,
        Date
    }
}
