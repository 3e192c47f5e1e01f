// Which resource a cube query runs for (written from its callers: the resources and controllers that run MDX pass
// themselves; the ADOMD data manager hands it on to the long-running query log, which reads the resource's id, last
// change, name and type).
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources
{
    public class CubeQueryDetails
    {
        public CubeQueryDetails(Resource resource)
        {
            Id = resource.Id;
            LastModified = resource.Modified;
            ResourceName = resource.Name?.Value;
            ResourceType = resource.ResourceTypeName;
        }

        public Guid Id { get; }

        public DateTime LastModified { get; }

        public string ResourceName { get; }

        public string ResourceType { get; }
    }
}
