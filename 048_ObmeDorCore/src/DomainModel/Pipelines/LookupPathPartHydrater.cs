/*
 * Turns a stored lookup path part state into a LookupPathPart and is registered as a single
 * instance for ILookupPathPartHydrater. The relationship reference hydrater is injected once. The
 * relationship provider reference, parent pipeline judge and reference factory arrive on each
 * call, so the one shared instance works with different providers.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc />
    [SingleInstance(As = [typeof(ILookupPathPartHydrater)])]
    public class LookupPathPartHydrater : ILookupPathPartHydrater
    {
        private readonly IRelationshipReferenceHydrater _relationshipReferenceHydrater;

        /// <summary>
        /// Instantiate a <see cref="LookupPathPartHydrater"/>.
        /// </summary>
        /// <param name="relationshipReferenceHydrater">A relationship hydrater.</param>
        public LookupPathPartHydrater(IRelationshipReferenceHydrater relationshipReferenceHydrater)
        {
            _relationshipReferenceHydrater = relationshipReferenceHydrater;
        }

        /// <inheritdoc />
        public ILookupPathPart Hydrate(
            ILookupPathPartState state,
            IRelationshipProviderReference relationshipProviderReference,
            IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Nothing is resolved here; the state and all collaborators are passed straight to the
            // LookupPathPart constructor.
            return new LookupPathPart(state, _relationshipReferenceHydrater, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory);
        }
    }
}
