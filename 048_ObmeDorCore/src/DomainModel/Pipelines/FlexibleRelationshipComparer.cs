/*
 * Looks for a stored flexible relationship in a pipeline that matches a given relationship. It
 * hydrates each stored state against that pipeline and compares the primary-key reference id and
 * the root clause group. The same hydration step is exposed for callers such as the importer.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FlexibleRelationshipComparer : IFlexibleRelationshipComparer
    {
        private readonly IRelationshipFilterNodeComparer _filterNodeComparer;
        private readonly IFlexibleRelationshipHydrater _flexibleRelationshipHydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public FlexibleRelationshipComparer(
            IRelationshipFilterNodeComparer filterNodeComparer,
            IFlexibleRelationshipHydrater flexibleRelationshipHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _filterNodeComparer = filterNodeComparer;
            _flexibleRelationshipHydrater = flexibleRelationshipHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public IFlexibleRelationshipState FindEquivalent(
            IPipeline pipeline, IFlexibleRelationship relationship)
        {
            // Returns the first match in stored order, or null when none matches. Every stored
            // state is hydrated again on each call.
            return pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                .FirstOrDefault(r=> AreEquivalent(relationship, HydrateRelationship(pipeline, r)));
        }

        public IFlexibleRelationship HydrateRelationship(IPipeline pipeline,
            IFlexibleRelationshipState relationshipState)
        {
            // Hydration is done relative to the given pipeline's id, so the same state can hydrate
            // differently for another pipeline.
            var isParentPipelineJudge = new IsParentPipelineJudge(pipeline.Id);
            return _flexibleRelationshipHydrater.Hydrate(relationshipState,isParentPipelineJudge, _pipelineReferenceFactory);
        }

        private bool AreEquivalent(IFlexibleRelationship relationship1,
            IFlexibleRelationship relationship2)
        {
            // Because of ?., two relationships that both lack a primary-key reference count as
            // equal on that part; clause-group equivalence is left to the injected comparer.
            return relationship1.PrimaryKeyReference?.Id == relationship2.PrimaryKeyReference?.Id
                   && _filterNodeComparer.AreEquivalent(relationship1.RootClauseGroup,
                       relationship2.RootClauseGroup);
        }
    }
}
