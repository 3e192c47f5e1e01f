/*
 * Carries an int as a filter source value, such as an InClause entry.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class IntegerSourceValue : ISourceValue
    {
        public IntegerSourceValue(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
