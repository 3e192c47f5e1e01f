/*
 * Seven aggregation kinds numbered by position, from Sum at 0 to LastChild at 6.
 */
namespace ObmeDor.SerializationModel
{
    public enum SAggregationType
    {
        Sum,
        Min,
        Max,
        Average,
        DistinctCount,
        LastNonEmpty,
        LastChild
    }
}
