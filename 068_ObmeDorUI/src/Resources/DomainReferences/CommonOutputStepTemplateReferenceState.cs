/*
 * Holds a reference to a common output step template resource: its id, its name and the template's
 * last known state. The id changes only through the two redirect methods, and Id always mirrors
 * ResourceId.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using System;

    public class CommonOutputStepTemplateReferenceState : ICommonOutputStepTemplateReferenceState, IResourcePointer
    {
        public Guid ResourceId { get; private set; }

        public Guid Id => this.ResourceId;

        public LocalizableString Name { get; set; }

        public ILastKnownPipelineDefinitionState LastKnownTemplateState { get; set; }

        public void RedirectToPersistedResource(Guid persistedResourceId) => this.ResourceId = persistedResourceId;

        /// <summary>
        /// Sets the id first through the persisted-resource redirect, then copies the name from the
        /// same properties.
        /// </summary>
        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            this.RedirectToPersistedResource(resourceProperties.Id);
            this.Name = resourceProperties.Name;
        }
    }
}
