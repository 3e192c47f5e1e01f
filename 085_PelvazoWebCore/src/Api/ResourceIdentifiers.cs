using System;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// A resource named in an API call by its id (028's ResourceIdentifierModelBinder makes one of
    /// a value that parses as a Guid).
    /// </summary>
    public class ResourceIdIdentifier : IResourceIdentifier
    {
        public ResourceIdIdentifier(Guid resourceId)
        {
            ResourceId = resourceId;
        }

        public Guid ResourceId { get; }

        public string ToResourceIdentifierString() => ResourceId.ToString();
    }

    /// <summary>
    /// A resource named in an API call by its folder path (any value that isn't a Guid).
    /// </summary>
    public class ResourcePathIdentifier : IResourceIdentifier
    {
        public ResourcePathIdentifier(IResourcePath path)
        {
            Path = path;
        }

        public IResourcePath Path { get; }

        public string ToResourceIdentifierString() => Path.EscapedPath;
    }
}
