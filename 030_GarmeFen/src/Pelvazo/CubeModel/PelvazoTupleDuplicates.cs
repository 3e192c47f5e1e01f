using System.Linq;

namespace Pelvazo.CubeModel
{
    public static class PelvazoTupleDuplicates
    {
        /// <summary>Whether one member stands in the tuple more than once (by unique name); the slice group
        /// query leaves such tuples out of a group's slices.</summary>
        public static bool HasDuplicateMember(this PelvazoTuple tuple) =>
            tuple.MemberUniqueNames().GroupBy(uniqueName => uniqueName).Any(group => group.Count() > 1);
    }
}
