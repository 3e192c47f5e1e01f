/*
 * Client event naming a saved resource by id together with a page key string, both fixed at
 * construction.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class ResourceSavedNotificationEvent : IClientEvent
    {
        public ResourceSavedNotificationEvent(Guid resourceId, string pageKey)
        {
            ResourceId = resourceId;
            PageKey = pageKey;
        }

        public Guid ResourceId { get; }
        public string PageKey { get; }
    }
}
