/*
 * Two cases, InOrder and Unordered, for a caller to say whether order counts.
 */
namespace Pelvazo.Collections
{
    public enum CollectionOrderCriteria
    {
        InOrder,
        Unordered
    }
}
