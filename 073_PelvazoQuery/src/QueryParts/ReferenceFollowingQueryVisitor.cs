/*
 * Extends the traversal so that references are also followed to the parts they point at, resolved
 * against the root parts given at construction. Each of the three reference kinds asks the
 * follower to resolve the reference against those roots. When nothing is found, only the plain
 * traversal result is returned. Otherwise the target's visit result is combined with the plain
 * result through Aggregate.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    public abstract class ReferenceFollowingQueryVisitor<T> : TraversingQueryVisitor<T>
    {
        private readonly QueryPartReferenceFollower _referenceFollower;
        private IReadOnlyCollection<IQueryPart> _rootParts;

        protected ReferenceFollowingQueryVisitor(IReadOnlyCollection<IQueryPart> rootParts)
        {
            _rootParts = rootParts;
            _referenceFollower = new QueryPartReferenceFollower();
        }

        public override T ReferenceSet(ReferenceSet referenceSet)
        {
            var followedReference = _referenceFollower.FollowReference(referenceSet, _rootParts);

            if (followedReference == null)
            {
                return base.ReferenceSet(referenceSet);
            }

            // The followed target's result is passed as the first argument, which matters when
            // Aggregate is not symmetric; the same order is used for members and generic
            // references below.
            return Aggregate(Visit(followedReference), base.ReferenceSet(referenceSet));
        }

        public override T ReferenceMember(ReferenceMember member)
        {
            var followedReference = _referenceFollower.FollowReference(member, _rootParts);

            if (followedReference == null)
            {
                return base.ReferenceMember(member);
            }

            return Aggregate(Visit(followedReference), base.ReferenceMember(member));
        }

        public override T Reference(ReferenceQueryPart queryPart)
        {
            var followedReference = _referenceFollower.FollowReference(queryPart, _rootParts);

            if (followedReference == null)
            {
                return base.Reference(queryPart);
            }

            return Aggregate(Visit(followedReference), base.Reference(queryPart));
        }
    }
}
