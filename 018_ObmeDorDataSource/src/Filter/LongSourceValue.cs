/*
 * Carries a long as a filter source value, such as an InClause entry.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class LongSourceValue : ISourceValue
    {
        public LongSourceValue(long value)
        {
            Value = value;
        }

        public long Value { get; }
    }
}
