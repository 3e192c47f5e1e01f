/*
 * Typed string wrapper for a column's tooltip text; it forwards the value to TypedString.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Relational
{
    public class TooltipOverride : TypedString
    {
        public TooltipOverride(string value) : base(value)
        {
        }
    }
}
