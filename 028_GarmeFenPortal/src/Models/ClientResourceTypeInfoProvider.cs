/*
 * Maps each resource type from the injected provider to a client-side info object, keyed by the
 * type's Name and carrying only the IsActivityLoggable flag; the map is built once, on first
 * access.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models
{
    public class ClientResourceTypeInfoProvider : IClientResourceTypeInfoProvider
    {
        private readonly IResourceTypeProvider _resourceTypeProvider;
        private Dictionary<string, ClientResourceTypeInfo> _resourceTypes;

        public ClientResourceTypeInfoProvider(IResourceTypeProvider resourceTypeProvider)
        {
            _resourceTypeProvider = resourceTypeProvider;
        }

        public Dictionary<string, ClientResourceTypeInfo> ResourceTypes
        {
            // The first read builds the map and caches it, so later reads return the same
            // dictionary even if the provider's types change. ToDictionary throws if two types
            // share a Name.
            get { return _resourceTypes ?? (_resourceTypes = GetResourceTypes()); }
        }

        private Dictionary<string, ClientResourceTypeInfo> GetResourceTypes()
        {
            return _resourceTypeProvider.ResourceTypes.ToDictionary(t => t.Key.Name, t => ClientTypeInfo(t.Value));
        }

        private static ClientResourceTypeInfo ClientTypeInfo(ResourceTypeInfo typeInfo)
        {
            return new ClientResourceTypeInfo
            {
                IsActivityLoggable = typeInfo.IsActivityLoggable
            };
        }
    }
}
