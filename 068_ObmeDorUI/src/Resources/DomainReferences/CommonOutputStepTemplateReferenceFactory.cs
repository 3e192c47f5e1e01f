namespace ObmeDor.UI.Resources.DomainReferences
{
    using System;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Resources;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

    /// <summary>
    /// A common output step's reference to the common pipeline definition resource chosen by id
    /// (SetCommonOutputDefinitionResourceCommand): pointed at the resource's properties, so it carries the resource's
    /// id and name. The template itself is resolved and checked when the step takes it (CommonOutputStepSetTemplateUpdater).
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICommonOutputStepTemplateReferenceFactory) })]
    public class CommonOutputStepTemplateReferenceFactory : ICommonOutputStepTemplateReferenceFactory
    {
        private readonly IInsecureResourceService _insecureResourceService;

        public CommonOutputStepTemplateReferenceFactory(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }

        public ICommonOutputStepTemplateReferenceState GetReference(Guid resourceId)
        {
            var reference = new CommonOutputStepTemplateReferenceState();
            reference.RedirectToResource(_insecureResourceService.GetResourceProperties(resourceId));
            return reference;
        }
    }
}
