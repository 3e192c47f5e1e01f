/*
 * Holds a mutable pointer to a model resource by id and name, and exposes both through
 * IResourcePointer, wrapping the name in a new LocalizableString on each read. The redirect
 * methods retarget the pointer after it has been built.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public class ModelReferenceState : IModelReferenceState, IResourcePointer
    {
        // Callers pass the model resource's id and name (the constructor was missing).
        public ModelReferenceState(Guid resourceId, string name)
        {
            ResourceId = resourceId;
            Name = name;
        }

        LocalizableString IResourcePointer.Name => new LocalizableString(Name);

        /// <summary>
        /// Only the id changes, so the pointer keeps showing the old Name after this call.
        /// </summary>
        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            ResourceId = persistedResourceId;
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            ResourceId = resourceProperties.Id;
            // Only the default-culture value of the resource's name is kept.
            Name = resourceProperties.Name.DefaultCultureValue;
        }

        public Guid ResourceId { get; set; }
        Guid IResourcePointer.Id => ResourceId;
        public string Name { get; set; }
    }
}
