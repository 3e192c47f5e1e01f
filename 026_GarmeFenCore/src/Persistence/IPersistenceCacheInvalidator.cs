/*
 * Cache invalidation calls, one per kind of persisted object. Every call except the language one
 * takes the values carried by one of the change event interfaces, minus SourceMachine, so an
 * event's fields can be passed straight through.
 */
using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    public interface IPersistenceCacheInvalidator
    {
        void InvalidateLanguageCache(string languageName);
        void InvalidatePolicyCache(Guid policyId, Binary version, bool isOrganizationPolicy);
        void InvalidateOrganizationCache(Guid organizationId, Binary version);
        /// <summary>
        /// securityPrincipalId is typed object here, while IProfileChangedEvent carries it as a
        /// string.
        /// </summary>
        void InvalidateProfileCache(PersistenceChangeType changeType, Guid profileId, object securityPrincipalId, Binary version);
		void InvalidateRoleCache(Guid roleId, Guid? organizationId, Binary version);
        void InvalidateParentDescendantCache(Guid parentId, Guid? grandparentId, string resourceName, string resourceTypeName);
        /// <summary>
        /// Takes the ResourceId, ParentId, GrandparentId, name, type name, PolicyChanged flag and
        /// Version that IResourceChangedEvent carries.
        /// </summary>
        void InvalidateResourceCache(
            Guid resourceId,
            Guid parentId,
            Guid? grandparentId,
            string resourceName,
            string resourceTypeName,
            bool policyChanged,
            Binary version);
    }
}
