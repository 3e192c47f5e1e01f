/*
 * Gives page keys their own string-wrapper type so they cannot be mixed up with other strings.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core
{
    public class PageKey : TypedString
    {
        public PageKey(string value) : base(value)
        {
        }
    }
}
