/*
 * Typed identifier part whose value compares without regard to letter case.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Warehouse
{
    public class WarehouseIdentifierPart : CaseInsensitiveTypedString
    {
        public WarehouseIdentifierPart(string value)
            : base(value)
        {
        }
    }
}
