/*
 * Wraps a stored flexible relationship state in a FlexibleRelationship. It combines the caller's
 * judge and reference factory with the injected clause-group hydrater.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Autofac registers this class as a single shared instance exposed only as
    /// IFlexibleRelationshipHydrater.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipHydrater) })]
    public class FlexibleRelationshipHydrater : IFlexibleRelationshipHydrater
    {
        private readonly IRelationshipClauseGroupHydrater _relationshipClauseGroupHydrater;

        public FlexibleRelationshipHydrater(
            IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater)
        {
            _relationshipClauseGroupHydrater = relationshipClauseGroupHydrater;
        }

        public IFlexibleRelationship Hydrate(
            IFlexibleRelationshipState state,
            IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // A new wrapper is built on every call, and only the clause-group hydrater comes from
            // this instance's own state.
            return new FlexibleRelationship(state, 
                pipelineReferenceFactory, 
                _relationshipClauseGroupHydrater,
                isParentPipelineJudge);
        }
    }
}
