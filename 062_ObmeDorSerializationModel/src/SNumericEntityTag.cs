/*
 * Fifteen numeric entity tags numbered by position, from Age at 0 to Information at 14. Their
 * order fixes their values, so the order must stay stable.
 */
namespace ObmeDor.SerializationModel
{
    public enum SNumericEntityTag
    {
        Age,
        Currency,
        Number,
        NumberRange,
        Percentage,
        Ordinal,
        Temperature,
        Dimension,
        Length,
        Weight,
        Height,
        Speed,
        Area,
        Volume,
        Information
    }
}
