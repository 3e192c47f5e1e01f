/*
 * Three partition periods, with Day at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPartitionPeriod
    {
        Day,
        Month,
        Year
    }
}
