/*
 * Presents a resource carried inside a DisconnectedResource as reference details. The id, name and
 * properties come from the wrapped resource, folder path and description are null, and the
 * resource always counts as existing. Clone wraps a copy made by Cloner.CloneLikeXml rather than
 * the same DisconnectedResource.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class EmbeddedResourceReferenceDetails<T> : IResourceReferenceDetails<T> where T : Resource
    {
        public DisconnectedResource<T> DisconnectedResource { get; private set; }

        public EmbeddedResourceReferenceDetails([NotNull] DisconnectedResource<T> disconnectedResource)
        {
            if (disconnectedResource == null)
                throw new ArgumentNullException(nameof(disconnectedResource));

            DisconnectedResource = disconnectedResource;
        }

        public Guid Id
        {
            get { return DisconnectedResource.Id; }
        }

        public LocalizableString Name
        {
            get { return DisconnectedResource.Resource.Name; }
        }

        public string ResourceTypeName
        {
            // GetType gives the runtime type, so a subclass of T reports its own name rather than
            // T's.
            get { return DisconnectedResource.Resource.GetType().Name; }
        }

        public T ResourceForRead
        {
            get { return DisconnectedResource.Resource; }
        }

        public T ResourceForWrite
        {
            // This is the same object ResourceForRead returns, so edits made through it show up in
            // both.
            get { return DisconnectedResource.Resource; }
        }

        public ResourceProperties Properties
        {
            get { return DisconnectedResource.Resource.Properties; }
        }

        public bool ResourceExists
        {
            get { return true; }
        }

        public string ResourceFolderPath
        {
            get { return null; }
        }

        public LocalizableString Description
        {
            get { return null; }
        }

        public IResourceReferenceDetails<T> Clone()
        {
            return new EmbeddedResourceReferenceDetails<T>(Cloner.CloneLikeXml(DisconnectedResource));
        }
    }
}
