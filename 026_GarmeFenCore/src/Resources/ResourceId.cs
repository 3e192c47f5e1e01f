using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// A resource's id as a type of its own.
    /// </summary>
    public class ResourceId : TypedGuid
    {
        public static readonly ResourceId Empty = new ResourceId(Guid.Empty);

        public ResourceId(Guid value)
            : base(value)
        {
        }
    }
}
