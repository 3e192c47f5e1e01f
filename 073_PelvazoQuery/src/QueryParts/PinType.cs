/*
 * Roles of a pin, from Actual (0, the default) to Other.
 */
namespace Pelvazo.Query.QueryParts
{
    public enum PinType
    {
        Actual,
        Target,
        Anchor,
        Variance,
        Other
    }
}
