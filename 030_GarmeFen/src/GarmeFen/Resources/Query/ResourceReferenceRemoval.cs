using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Query
{
    /// <summary>
    /// The other half of <see cref="ResourceReferenceFinder"/>: when optional resources (calculated members) are
    /// removed from a cell set resource, the formatting, selections, sorts and hidden tuples keyed by a member,
    /// tuple or address that uses one of them are dropped too (CellSetResource.RemoveOptionalResourceReferences).
    /// </summary>
    public static class ResourceReferenceRemoval
    {
        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, IEnumerable<IPelvazoMember> members)
        {
            var removedIds = new HashSet<System.Guid>(references.Select(r => r.Id));
            return members.CalcMemberReferences().Any(r => removedIds.Contains(r.Id));
        }

        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, IPelvazoMember member) =>
            references.ShouldBeRemoved(new[] { member });

        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, IPelvazoTuple tuple) =>
            references.ShouldBeRemoved(tuple.Members);

        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, PelvazoTuple tuple) =>
            references.ShouldBeRemoved(tuple.Members);

        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, NodeAddress nodeAddress) =>
            references.ShouldBeRemoved(nodeAddress.Tuple.Members);

        public static bool ShouldBeRemoved(this IReadOnlyCollection<IResourceReference> references, ChartCellSelection selection) =>
            references.ShouldBeRemoved(selection.CellTuple.Members
                .Concat(selection.NodeTuple1.Members)
                .Concat(selection.NodeTuple2.Members));
    }
}
