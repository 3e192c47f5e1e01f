/*
 * Wraps one in-memory Resource as both reference and pointer, forwarding identity, name and
 * properties to it; it always reports existing and usable, has no folder path, and its refresh and
 * redirect calls leave it unchanged.
 */
using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
    public class MemoryResourceReference : IResourceReference, IResourcePointer
    {
        public MemoryResourceReference(Resource resource)
        {
            // Every forwarding member below dereferences this resource, so null is rejected here.
            ResourceForWrite = resource ?? throw new ArgumentNullException(nameof(resource));
        }

        public Resource ResourceForWrite { get; }
        /// <summary>
        /// Read and write share one instance, so edits made through ResourceForWrite show at once
        /// through ResourceForRead.
        /// </summary>
        public Resource ResourceForRead => ResourceForWrite;
        public ResourceProperties ResourceProperties => ResourceForWrite.Properties;
        public LocalizableString Name => ResourceForWrite.Name;
        public Guid Id => ResourceForWrite.Id;
        public ResourceReferenceType ReferenceType => ResourceReferenceType.Memory;
        public string ResourceTypeName => ResourceForWrite.ResourceTypeName;

        public virtual void RefreshFromPersistence()
        {
        }

        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
        }

        public bool ResourceExists => true;

        public bool IsUsable => true;

        public string FolderPath => null;

        public LocalizableString Description => ResourceProperties.Description;
    }
}
