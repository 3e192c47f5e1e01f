/*
 * Gives a time zone identifier string its own distinct type.
 */
using Pelvazo.Primitives;

namespace GarmeFen.Core
{
    public class BclTimeZoneId : TypedString
    {
        public BclTimeZoneId(string value) : base(value)
        {
        }
    }
}
