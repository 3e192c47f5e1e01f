/*
 * Carries a byte array as a filter source value; the array reference is stored as passed.
 */
namespace ObmeDor.DataSource.Filter
{
    public sealed class BytesSourceValue : ISourceValue
    {
        public BytesSourceValue(byte[] value)
        {
            Value = value;
        }

        public byte[] Value { get; }
    }
}
