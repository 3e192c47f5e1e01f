/*
 * Wraps a stored lookup-path state and rebuilds its relationship reference on demand. Each read of
 * RelationshipReference passes the stored reference and the four injected collaborators to the
 * hydrater again, so nothing is cached between reads. The helper compares two path parts by their
 * hydrated relationship references.
 */
using Pelvazo.Collections;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class LookupPathPart : ILookupPathPart
    {
        private readonly ILookupPathPartState _state;
        private readonly IRelationshipReferenceHydrater _relationshipReferenceHydrater;
        private readonly IRelationshipProviderReference _relationshipProviderReference;
        private readonly IIsParentPipelineJudge _isParentPipelineJudge;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public LookupPathPart(ILookupPathPartState state,
            IRelationshipReferenceHydrater relationshipReferenceHydrater,
            IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _state = state;
            _relationshipReferenceHydrater = relationshipReferenceHydrater;
            _relationshipProviderReference = relationshipProviderReference;
            _isParentPipelineJudge = isParentPipelineJudge;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Hydrate runs on every access, so repeated reads in a loop repeat the hydration work.
        /// </summary>
        public IRelationshipReference RelationshipReference =>
            _relationshipReferenceHydrater.Hydrate(_state.RelationshipReference, _relationshipProviderReference, _isParentPipelineJudge, _pipelineReferenceFactory);
    }

    public static class LookupPathPartHelper
    {
        /// <summary>
        /// Both parts are hydrated, and equivalence is delegated to the relationship references'
        /// own AreEquivalent.
        /// </summary>
        public static bool AreEquivalent(this ILookupPathPart first, ILookupPathPart second)
        {
            return first.RelationshipReference.AreEquivalent(second.RelationshipReference);
        }
    }
}
