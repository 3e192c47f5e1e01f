/*
 * Carries a float as a filter source value, such as an InClause entry.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class FloatSourceValue : ISourceValue
    {
        public FloatSourceValue(float value)
        {
            Value = value;
        }

        public float Value { get; }
    }
}
