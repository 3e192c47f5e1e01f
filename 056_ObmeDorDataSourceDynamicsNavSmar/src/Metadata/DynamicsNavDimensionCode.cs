/*
 * Typed dimension code built on the library's case-insensitive typed string.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata
{
    public class DynamicsNavDimensionCode : CaseInsensitiveTypedString
    {
        public DynamicsNavDimensionCode(string value) : base(value)
        {
        }
    }
}
