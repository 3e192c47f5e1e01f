/*
 * Gives provider identifiers their own type instead of a plain string.
 */
using Pelvazo.Primitives;


namespace ObmeDor.Core.Security
{
    public class ProviderId : TypedString
    {
        public ProviderId(string value) : base(value)
        {
        }
    }
}
