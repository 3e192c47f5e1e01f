/*
 * Client event for a deleted resource, carrying only the fields ResourceEvent copies out of the
 * resource properties.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class ResourceDeletedEvent : ResourceEvent
    {
        public ResourceDeletedEvent(ResourceProperties resourceProperties)
            : base(resourceProperties)
        {
        }
    }
}
