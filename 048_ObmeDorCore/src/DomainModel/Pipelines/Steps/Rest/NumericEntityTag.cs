/*
 * Subtypes of the numeric entity category, covering counts, money, measurements and information
 * size.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum NumericEntityTag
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
