/*
 * Wraps session identifier strings in their own type so they cannot be confused with other
 * strings.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core
{
    public class SessionId : TypedString
    {
        public SessionId(string value) : base(value)
        {
        }
    }
}
