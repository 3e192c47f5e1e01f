/*
 * Invalidates local persistence caches for each kind of entity: languages, policies,
 * organizations, profiles, roles, parent-descendant links and resources.
 */
using System;
using System.Data.Linq;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence;

public interface ILocalPersistenceCacheInvalidator
{
    void InvalidateLanguageCache(string languageName);
    /// <summary>
    /// Policy, organization, profile, role and resource invalidation each take a LINQ to SQL Binary
    /// version alongside the id.
    /// </summary>
    void InvalidatePolicyCache(Guid policyId, Binary version, bool isOrganizationPolicy);
    void InvalidateOrganizationCache(Guid organizationId, Binary version);
    /// <summary>
    /// PersistenceChangeType gives the kind of change; the security principal id is typed only as
    /// object.
    /// </summary>
    void InvalidateProfileCache(PersistenceChangeType changeType, Guid profileId, object securityPrincipalId, Binary version);
    void InvalidateRoleCache(Guid roleId, Guid? organizationId, Binary version);
    void InvalidateParentDescendantCache(Guid parentId, Guid? grandparentId, string resourceName, string resourceTypeName);
    /// <summary>
    /// Resource invalidation also takes the parent id, an optional grandparent id, name, type name
    /// and whether the policy changed.
    /// </summary>
    void InvalidateResourceCache(Guid resourceId, Guid parentId, Guid? grandparentId, string resourceName, string resourceTypeName, bool policyChanged, Binary version);
}
