/*
 * Typed string wrapper that keeps SQL user names apart from other strings.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Warehouse
{
    public class SqlUserName : TypedString
    {
        public SqlUserName(string value)
            : base(value)
        {
        }
    }
}
