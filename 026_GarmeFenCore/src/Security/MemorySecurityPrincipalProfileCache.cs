/*
 * Caches profiles per principal in a concurrent dictionary in front of the profile service. Each
 * getter tries the cache first, and on a miss it asks the service and stores any non-null answer.
 * ClearCache drops one principal so that the next read goes back to the service.
 */
using System.Collections.Concurrent;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Keeps each principal's profile in memory once the profile service has read or created it; a profile created
    /// here is created in the current organization.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISecurityPrincipalProfileCache) })]
    public class MemorySecurityPrincipalProfileCache : ISecurityPrincipalProfileCache
    {
        // Keyed by SecurityPrincipal's own equality; entries never expire and are removed only by
        // ClearCache.
        private readonly ConcurrentDictionary<SecurityPrincipal, Profile> _profiles = new ConcurrentDictionary<SecurityPrincipal, Profile>();
        private readonly IProfileService _profileService;

        public MemorySecurityPrincipalProfileCache(IProfileService profileService)
        {
            _profileService = profileService;
        }

        // Once a profile is cached, it is returned whichever organization is current;
        // Organization.Current matters only on a miss.
        public Profile GetOrCreateProfile(SecurityPrincipal securityPrincipal) =>
            Cached(securityPrincipal) ?? Keep(securityPrincipal, _profileService.GetOrCreateProfile(securityPrincipal, Organization.Current));

        public Profile GetExistingProfile(SecurityPrincipal securityPrincipal) =>
            Cached(securityPrincipal) ?? Keep(securityPrincipal, _profileService.GetExistingProfile(securityPrincipal));

        public void ClearCache(SecurityPrincipal securityPrincipal) => _profiles.TryRemove(securityPrincipal, out _);

        private Profile Cached(SecurityPrincipal securityPrincipal) =>
            _profiles.TryGetValue(securityPrincipal, out var profile) ? profile : null;

        private Profile Keep(SecurityPrincipal securityPrincipal, Profile profile)
        {
            // A null answer is not kept, so a principal without a profile is looked up again on
            // every call.
            if (profile != null)
            {
                _profiles[securityPrincipal] = profile;
            }
            return profile;
        }
    }
}
