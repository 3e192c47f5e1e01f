/*
 * Eight column aggregations numbered by position, from Group at 0 to PrimaryKey at 7.
 */
namespace ObmeDor.SerializationModel
{
    public enum SColumnAggregationType
    {
        Group,
        Sum,
        Min,
        Max,
        First,
        Count,
        RowCount,
        PrimaryKey
    }
}
