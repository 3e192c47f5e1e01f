/*
 * Kinds of calculation: a normal one or a truncated date.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public enum CalculationType
    {
        Normal,

        TruncatedDate
    }
}
