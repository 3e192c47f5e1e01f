namespace ObmeDor.UI.Resources.DomainReferences
{
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Resources;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using ObmeDor.UI.Helper;

    /// <summary>
    /// Turns a common output step's stored template reference into a persisted reference, which
    /// looks the template resource up in the store and accepts it only under the current model.
    /// Written from its caller (ReadOnlyModelFactory) and PersistedCommonOutputStepTemplateReference,
    /// which takes the same four collaborators.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICommonOutputStepTemplateReferenceHydrater) })]
    public class CommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ILastKnownPipelineDefinitionStateGenerator _lastKnownPipelineDefinitionStateGenerator;
        private readonly IModelResourceProvider _modelResourceProvider;
        private readonly IResourceAncestryService _resourceAncestryService;

        public CommonOutputStepTemplateReferenceHydrater(IInsecureResourceService insecureResourceService,
            ILastKnownPipelineDefinitionStateGenerator lastKnownPipelineDefinitionStateGenerator,
            IModelResourceProvider modelResourceProvider, IResourceAncestryService resourceAncestryService)
        {
            _insecureResourceService = insecureResourceService;
            _lastKnownPipelineDefinitionStateGenerator = lastKnownPipelineDefinitionStateGenerator;
            _modelResourceProvider = modelResourceProvider;
            _resourceAncestryService = resourceAncestryService;
        }

        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state) =>
            new PersistedCommonOutputStepTemplateReference(state, _insecureResourceService,
                _lastKnownPipelineDefinitionStateGenerator, _modelResourceProvider, _resourceAncestryService);
    }
}
