/*
 * Typed string that identifies a column: ToString wraps its value in braces, and New creates one
 * from a fresh GUID.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Relational
{
    public sealed class ColumnId : TypedString
    {
        public ColumnId(string value) : base(value)
        {
        }


        public override string ToString() => "{" + Value + "}";

        public static ColumnId New() => new(Guid.NewGuid().ToString());
    }
}
