/*
 * Carries a decimal as a filter source value, such as an InClause entry.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class DecimalSourceValue : ISourceValue
    {
        public DecimalSourceValue(decimal value)
        {
            Value = value;
        }

        public decimal Value { get; }
    }
}
