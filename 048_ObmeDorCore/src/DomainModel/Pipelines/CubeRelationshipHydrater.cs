/*
 * Turns a cube relationship state into a CubeRelationship, passing along the history relationship
 * judge that is injected once into this single shared instance.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(ICubeRelationshipHydrater) })]
    public class CubeRelationshipHydrater : ICubeRelationshipHydrater
    {
        private readonly IHistoryRelationshipJudge _historyRelationshipJudge;

        public CubeRelationshipHydrater(IHistoryRelationshipJudge historyRelationshipJudge)
        {
            _historyRelationshipJudge = historyRelationshipJudge;
        }

        public ICubeRelationship Hydrate(ICubeRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Builds a new object on each call; the state and the reference factory come from the
            // caller.
            return new CubeRelationship(state, pipelineReferenceFactory, _historyRelationshipJudge);
        }
    }
}
