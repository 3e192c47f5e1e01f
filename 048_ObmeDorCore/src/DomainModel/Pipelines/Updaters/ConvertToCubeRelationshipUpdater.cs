/*
 * Turns a flexible relationship of the injected pipeline into a cube relationship, finding it by
 * id among the pipeline's flexible relationship states. The creator builds the cube relationship
 * from that state, and the mutator swaps it into the pipeline. An id with no matching flexible
 * relationship leaves the pipeline unchanged.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ConvertToCubeRelationshipUpdater : IConvertToCubeRelationshipUpdater
    {
        private readonly IPipeline _pipeline;
        private readonly IPipelineRelationshipMutator _relationshipMutator;
        private readonly ICubeRelationshipFromFlexibleRelationshipCreator _cubeRelationshipFromFlexibleRelationshipCreator;

        public ConvertToCubeRelationshipUpdater(
            IPipeline pipeline,
            IPipelineRelationshipMutator relationshipMutator,
            ICubeRelationshipFromFlexibleRelationshipCreator cubeRelationshipFromFlexibleRelationshipCreator)
        {
            _pipeline = pipeline;
            _relationshipMutator = relationshipMutator;
            _cubeRelationshipFromFlexibleRelationshipCreator = cubeRelationshipFromFlexibleRelationshipCreator;
        }

        public void ConvertToCubeRelationship(RelationshipId relationshipId)
        {
            // FirstOrDefault takes the first state with this id and yields null when none matches,
            // which the guard below turns into a silent no-op.
            var flexibleRelationship = _pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                .FirstOrDefault(r => r.Id == relationshipId);

            if (flexibleRelationship == null)
            {
                return;
            }

            // Create runs before ReplaceWith, so the replacement is built while the flexible state
            // is still in the pipeline.
            _relationshipMutator.ReplaceWith(_pipeline, _cubeRelationshipFromFlexibleRelationshipCreator.Create(flexibleRelationship));
        }
    }
}
