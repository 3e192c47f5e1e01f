/*
 * Turns a cube relationship of the injected pipeline into a flexible relationship, finding it by
 * id among the pipeline's cube relationship states. The creator builds the flexible relationship
 * from that state, and the mutator swaps it into the pipeline. An id with no matching cube
 * relationship leaves the pipeline unchanged.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ConvertToFlexibleRelationshipUpdater : IConvertToFlexibleRelationshipUpdater
    {
        private readonly IPipeline _pipeline;
        private readonly IPipelineRelationshipMutator _relationshipMutator;
        private readonly IFlexibleRelationshipFromCubeRelationshipCreator _flexibleRelationshipFromCubeRelationshipCreator;

        public ConvertToFlexibleRelationshipUpdater(
            IPipeline pipeline,
            IPipelineRelationshipMutator relationshipMutator,
            IFlexibleRelationshipFromCubeRelationshipCreator flexibleRelationshipFromCubeRelationshipCreator)
        {
            _pipeline = pipeline;
            _relationshipMutator = relationshipMutator;
            _flexibleRelationshipFromCubeRelationshipCreator = flexibleRelationshipFromCubeRelationshipCreator;
        }

        public void ConvertToFlexibleRelationship(RelationshipId relationshipId)
        {
            // FirstOrDefault takes the first state with this id and yields null when none matches,
            // which the guard below turns into a silent no-op.
            var cubeRelationship = _pipeline.State.CubeRelationshipsState.CubeRelationshipStates
                .FirstOrDefault(r => r.Id == relationshipId);

            if (cubeRelationship == null)
            {
                return;
            }

            // Create runs before ReplaceWith, so the replacement is built while the cube state is
            // still in the pipeline.
            _relationshipMutator.ReplaceWith(_pipeline, _flexibleRelationshipFromCubeRelationshipCreator.Create(cubeRelationship));
        }
    }
}
