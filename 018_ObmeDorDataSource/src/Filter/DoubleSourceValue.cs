/*
 * Carries a double as a filter source value, such as an InClause entry.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class DoubleSourceValue : ISourceValue
    {
        public DoubleSourceValue(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
