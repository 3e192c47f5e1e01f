/*
 * Mirrors the MDX Descendants flags, Self through Leaves; Self is 0.
 */
namespace Pelvazo.Query.QueryParts
{
    public enum DescendantsFlag
    {
        Self,
        After,
        Before,
        BeforeAndAfter,
        SelfAndAfter,
        SelfAndBefore,
        SelfBeforeAfter,
        Leaves
    }
}
