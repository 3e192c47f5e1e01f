/*
 * Extension helpers for tuples: swapping in complete cube-definition members for partial ones,
 * gathering the distinct dimensionality of a tuple sequence, and listing a tuple's member unique
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.CubeModel
{
    public static class PelvazoTupleExtensions
    {
        public static void EnsureMembersAreFullyPopulated(this PelvazoTuple tuple, [NotNull] ICubeDefinition cubeDef)
        {
            // The loop runs over a shallow copy because ReplaceMember changes the tuple's member
            // list while the loop is running. Only PelvazoMember instances that are not fully
            // populated are looked up, and a null lookup result leaves the member as it is.
            foreach (var m in tuple.Members.EnumerateShallowCopy())
            {
                if (m is PelvazoMember zm && !zm.IsFullyPopulated)
                {
                    var replacement = cubeDef.GetMember(m.UniqueName);
                    if (replacement != null) tuple.ReplaceMember(m, replacement);
                }
            }
        }

        public static IEnumerable<string> Dimensionality(this IEnumerable<PelvazoTuple> tuples)
        {
            // Keeps the first time each dimension name appears, in tuple order.
            return tuples.SelectMany(t => t.Dimensionality).Distinct();
        }

        public static IEnumerable<string> MemberUniqueNames(this IPelvazoTuple tuple)
        {
            return tuple.Members.Select(m => m.UniqueName);
        }
    }
}
