/*
 * Replaces reference query parts with the parts they point to. CollapseReferences walks the
 * collapse-inside parts, and for each tuple, set-component container, formula member or set list
 * it passes every child to the reference follower, resolving against the root parts. When a target
 * is found, it is swapped into the parent in place of the reference, either directly or as a
 * clone. Three static entry points fix the cloning and missing-reference options, so each call
 * builds a new collapser and follower.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Query.Diagnosis;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Collapses resource references (MemberRef, etc.) that point to the designated objects. This might be used so the client can keep original query parts around in MDX mode, 
    /// but still track the original query parts for cell publishing or just to collapse things for less querying.
    /// </summary>
    public class QueryPartReferenceCollapser
    {
        /// <summary>
        /// Settings fixed at construction: parts to search for references, parts that references
        /// resolve against, and the two option flags.
        /// </summary>
        private readonly IReadOnlyCollection<IQueryPart> _collapseInsideParts;
        private readonly IQueryPartReferenceFollower _referenceFollower;
        private readonly bool _cloneReferencedQueryParts;
        private readonly bool _ignoreMissingReferences;
        private readonly IReadOnlyCollection<IQueryPart> _rootParts;

        /// <summary>
        /// Collapse <see cref="ReferenceQueryPart"/>s and replace them with clones.
        /// </summary>
        public static void CollapseAndCloneExternalReferences(IReadOnlyCollection<IQueryPart> rootExternalParts, IReadOnlyCollection<IQueryPart> collapseInsideParts)
        {
            var referenceFollower = new QueryPartReferenceFollower();
            // This is the only entry point that sets ignoreMissingReferences. Here, a reference
            // whose target is absent from the external roots is left in place instead of throwing.
            new QueryPartReferenceCollapser(rootExternalParts, collapseInsideParts, referenceFollower, true, true).CollapseReferences();
        }

        public static void CollapseAndCloneReferenceQueryParts(IReadOnlyCollection<IQueryPart> rootParts, IReadOnlyCollection<IQueryPart> collapseInsideParts)
        {
            var referenceFollower = new QueryPartReferenceFollower();
            new QueryPartReferenceCollapser(rootParts, collapseInsideParts, referenceFollower, true, false).CollapseReferences();
        }

        /// <summary>
        /// Collapse <see cref="ReferenceQueryPart"/>s to reference the same instance. Generally this is only used for presentation, and is not safe for use in publishing.
        /// </summary>
        public static void CollapseReferenceQueryPartsWithoutCloning(IReadOnlyCollection<IQueryPart> rootParts, IReadOnlyCollection<IQueryPart> collapseInsideParts)
        {
            var referenceFollower = new QueryPartReferenceFollower();
            new QueryPartReferenceCollapser(rootParts, collapseInsideParts, referenceFollower, false, false).CollapseReferences();
        }

        private QueryPartReferenceCollapser(IReadOnlyCollection<IQueryPart> rootParts, IReadOnlyCollection<IQueryPart> collapseInsideParts, IQueryPartReferenceFollower referenceFollower, bool cloneReferencedQueryParts, bool ignoreMissingReferences)
        {
            _rootParts = rootParts;
            _collapseInsideParts = collapseInsideParts;
            _referenceFollower = referenceFollower;
            _cloneReferencedQueryParts = cloneReferencedQueryParts;
            _ignoreMissingReferences = ignoreMissingReferences;
        }

        private void CollapseReferences()
        {
            QueryPartTraversal.RecurseOnQueryParts(_collapseInsideParts, null, null, CollapseReferenceQueryPartsPreTraverseProcess, null, null);
        }

        private void CollapseReferenceQueryPartsPreTraverseProcess(IQueryPart queryPart)
        {
            switch (queryPart)
            {
                // Each loop runs over ShallowCopy() of the child collection rather than the
                // collection itself, because ReplaceQueryPartInternal may change the parent's
                // children while the loop runs.
                case Tuple tuple : tuple.Members.ShallowCopy().ForEach(qp => CollapseReferences(qp, tuple)); break;
                case SetComponentContainerSet tuple : CollapseReferences(tuple.Member.Value, tuple); break;
                case FormulaMember formulaMember : formulaMember.Formula.Components.ShallowCopy().ForEach(qp => CollapseReferences(qp, formulaMember)); break;
                case SetList set : set.Sets.ShallowCopy().ForEach(qp => CollapseReferences(qp, set)); break;
            }
        }

        private void CollapseReferences(IQueryPart originalQueryPart, IQueryPart parent)
        {
            IQueryPart replacementQueryPart = null;

            try
            {
                // Only a QueryPartReferenceNotFound diagnosis is swallowed, and only when missing
                // references are ignored. Other exceptions, and missing references in the other
                // two modes, propagate to the caller.
                replacementQueryPart = _referenceFollower.FollowReference(originalQueryPart, _rootParts);
            }
            catch (QueryPartDiagnosisException qpde) when (qpde != null && qpde.ErrorCode == OlapErrorCode.QueryPartReferenceNotFound && _ignoreMissingReferences)
            {
                return;
            }

            // A null result leaves the original child untouched.
            if (replacementQueryPart != null)
            {
                // Cloning keeps the replaced tree from sharing an instance with the referenced
                // part, so a later change to one does not show up in the other.
                if (_cloneReferencedQueryParts && IsExternalQueryPart(replacementQueryPart)) { replacementQueryPart = replacementQueryPart.Clone(); }
                InternalQueryPartReplacer.ReplaceQueryPartInternal(parent, originalQueryPart, replacementQueryPart);
            }
        }

        private bool IsExternalQueryPart(IQueryPart replacementQueryPart)
        {
            // With the LessDrillThroughCloning switch off, every target counts as external and is
            // cloned. With it on, only targets whose Guid is not found inside the collapse-inside
            // parts are cloned.
            return !GarmeFen.Core.CoreSwitch.LessDrillThroughCloning.Enabled || _collapseInsideParts.FindQueryPart(replacementQueryPart.Guid) == null;
        }
    }
}
