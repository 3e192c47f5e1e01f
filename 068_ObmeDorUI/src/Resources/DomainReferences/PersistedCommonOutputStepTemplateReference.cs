/*
 * Points at a common pipeline definition resource by its stored resource Id and resolves it on
 * demand. Resolution reads the resource through the resource service. It accepts it only if it is
 * a common pipeline definition whose ancestry includes the current model resource, then refreshes
 * the reference state with the latest name and a regenerated last known state. Both Resolve and
 * IsValid run this full lookup, so checking validity also updates the state. When the lookup
 * fails, the state keeps the values from the last successful resolve.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using System;
    using System.Linq;
    using Core.DomainModel.Pipelines.Transforms.Settings;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.CommonDataModel;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms;
    using ObmeDor.UI.Helper;

    [System.Diagnostics.DebuggerDisplay("Reference to CommonPipelineDefinitionResource: {Name}")]
    public class PersistedCommonOutputStepTemplateReference : ICommonOutputStepTemplateReference
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ICommonOutputStepTemplateReferenceState state;
        private readonly ILastKnownPipelineDefinitionStateGenerator lastKnownPipelineDefinitionStateGenerator;
        private readonly IModelResourceProvider modelResourceProvider;
        private readonly IResourceAncestryService resourceAncestryService;

        public PersistedCommonOutputStepTemplateReference(
            ICommonOutputStepTemplateReferenceState state,
            IInsecureResourceService insecureResourceService,
            ILastKnownPipelineDefinitionStateGenerator lastKnownPipelineDefinitionStateGenerator,
            IModelResourceProvider modelResourceProvider,
            IResourceAncestryService resourceAncestryService)
        {
            this.state = state;
            this.insecureResourceService = insecureResourceService;
            this.lastKnownPipelineDefinitionStateGenerator = lastKnownPipelineDefinitionStateGenerator;
            this.modelResourceProvider = modelResourceProvider;
            this.resourceAncestryService = resourceAncestryService;
        }

        public Maybe<ICommonPipelineDefinition> Resolve()
        {
            return InnerResolve().Maybe();
        }

        public ILastKnownPipelineDefinitionState LastKnownState => state.LastKnownTemplateState;

        /// <summary>
        /// Each read performs a full resource read and ancestry walk, and it writes to the state
        /// when the lookup succeeds.
        /// </summary>
        public bool IsValid => InnerResolve() != null;

        private ICommonPipelineDefinition InnerResolve()
        {
            var resource = insecureResourceService.GetResourceForRead(ResourceId);

            // For example, a template moved under a different model has no ancestor carrying the
            // current model's Id. The check then fails and null is returned, so Resolve gives None
            // and IsValid is false.
            if (resource is ICommonPipelineDefinitionResource pipelineTemplate && ResourceInModel(resource))
            {
                state.Name = pipelineTemplate.Name.Clone();
                state.LastKnownTemplateState = lastKnownPipelineDefinitionStateGenerator.Generate(pipelineTemplate.Data);
                return new CommonPipelineDefinition(pipelineTemplate.Name, pipelineTemplate.Id, pipelineTemplate.Data);
            }

            // Resource has been deleted, or changed to another node or branch, or it is disabled.
            return null;
        }

        private bool ResourceInModel(Resource resource)
        {
            // Any ancestor with the model's Id counts, not just the direct parent, so a template
            // nested several levels below the model still passes.
            var modelId = modelResourceProvider.FindModelResource().Id;
            return resourceAncestryService.AncestryProperties(resource.Properties).Any(r => r.Id == modelId);
        }

        /// <inheritdoc />
        public Guid ResourceId => state.ResourceId;

        /// <inheritdoc />
        public LocalizableString Name => state.Name;
    }
}
