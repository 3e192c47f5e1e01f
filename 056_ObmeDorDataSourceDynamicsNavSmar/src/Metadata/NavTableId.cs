/*
 * Typed integer for a NAV table number.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata
{
    public class NavTableId : TypedInt
    {
        public NavTableId(int value) : base(value)
        {
        }
    }
}
