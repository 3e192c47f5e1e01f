/*
 * Turns stored lookup settings into HydratedLookupSettings and is registered as a single instance
 * for ILookupSettingsHydrater. It holds a path part hydrater and a relationship provider reference
 * hydrater. It passes both, together with the provider reference, parent pipeline judge and
 * reference factory given on each call, to the HydratedLookupSettings constructor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc />
    [SingleInstance(As = [typeof(ILookupSettingsHydrater)])]
    public class LookupSettingsHydrater : ILookupSettingsHydrater
    {
        private readonly ILookupPathPartHydrater _pathPartHydrater;
        private readonly IRelationshipProviderReferenceHydrater _relationshipProviderReferenceHydrater;

        /// <summary>
        /// Instantiate a <see cref="LookupSettingsHydrater"/>.
        /// </summary>
        /// <param name="pathPartHydrater">A path part hydrater.</param>
        /// <param name="relationshipProviderReferenceHydrater">A relationship provider hydrater.</param>
        public LookupSettingsHydrater(
            ILookupPathPartHydrater pathPartHydrater,
            IRelationshipProviderReferenceHydrater relationshipProviderReferenceHydrater)
        {
            _pathPartHydrater = pathPartHydrater;
            _relationshipProviderReferenceHydrater = relationshipProviderReferenceHydrater;
        }

        /// <inheritdoc />
        public IHydratedLookupSettings Hydrate(
            ILookupSettings state,
            IRelationshipProviderReference relationshipProviderReference,
            IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // No path parts are hydrated at this point; the path part hydrater itself is handed
            // over along with the state.
            return new HydratedLookupSettings(state, _pathPartHydrater, relationshipProviderReference, _relationshipProviderReferenceHydrater, isParentPipelineJudge, pipelineReferenceFactory);
        }
    }
}
