/*
 * A typed string wrapper that marks text as Less source, with one shared empty instance.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class Less : TypedString
    {
        public Less(string value) : base(value)
        {
        }

        public static readonly Less Empty = new Less(string.Empty);
    }
}
