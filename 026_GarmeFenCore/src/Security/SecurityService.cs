/*
 * Answers and enforces permission questions at global, tenant, organization and resource scope for
 * a given security principal. Each public check fetches effective permissions for its scope from
 * the replaceable PermissionsProvider, wraps the action in a constraint, and funnels into one
 * private evaluator that lets support and system users through and otherwise visits the constraint
 * against the permissions. Resource checks also build composite requirements from the resource
 * type and its container ancestors, require the type's licensed features, and ask the replaceable
 * SolutionContentAccess whether solution content blocks editing. The Ensure methods wrap the
 * boolean checks and throw SecurityException with a plain message, a formatted message, and a
 * message built from the localized action or type name.
 */
namespace GarmeFen.Core.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Localization;
    using Resources;
    using Pelvazo.Text;

    public static class SecurityService
    {
        /// <summary>
        /// Starts as a null-object provider so checks can run before a real provider is installed.
        /// </summary>
        private static IPermissionsProvider _permissionsProvider = new NullPermissionsProvider();

        private static ISolutionContentAccess _solutionContentAccess = new NullSolutionContentAccess();

        public static IPermissionsProvider PermissionsProvider
        {
            get { return _permissionsProvider; }
            // Assigning null restores a fresh null-object provider, so the property is never null.
            set { _permissionsProvider = value ?? new NullPermissionsProvider(); }
        }

        public static ISolutionContentAccess SolutionContentAccess
        {
            get { return _solutionContentAccess; }
            // Assigning null restores the default access object, which never blocks editing.
            set { _solutionContentAccess = value ?? new NullSolutionContentAccess(); }
        }

        public static void EnsureCanPerform(GlobalPermissionAction action, SecurityPrincipal securityPrincipal)
        {
            if (CanPerform(action, securityPrincipal) == false)
            {
                // The three messages are: untranslated text with the raw enum name, the
                // PermissionDenied text with the raw name, and the same text with the localized
                // action name.
                throw new SecurityException(
                    "User cannot {0}".FormatWith(action),
                    SecurityText.PermissionDenied.FormatWith(action),
                    SecurityText.PermissionDenied.FormatWith(action.GetLocalized()));
            }
        }

        public static bool CanPerform(GlobalPermissionAction action, SecurityPrincipal securityPrincipal)
        {
            // Uses the principal's global effective permissions; organization and resource
            // permissions play no part here.
            return CanPerform(securityPrincipal, PermissionsProvider.GetGlobalEffectivePermissions(securityPrincipal), new PermissionActionConstraint(action));
        }

        public static void EnsureCanPerform(TenantPermissionAction action, SecurityPrincipal securityPrincipal)
        {
            if (CanPerform(action, securityPrincipal) == false)
            {
                throw new SecurityException(
                    "User cannot {0}".FormatWith(action),
                    SecurityText.PermissionDenied.FormatWith(action),
                    SecurityText.PermissionDenied.FormatWith(action.GetLocalized()));
            }
        }

        public static bool CanPerform(TenantPermissionAction action, SecurityPrincipal securityPrincipal)
        {
            // Uses the tenant-level effective permissions for the principal.
            return CanPerform(securityPrincipal, PermissionsProvider.GetTenantEffectivePermissions(securityPrincipal), new PermissionActionConstraint(action));
        }

        public static void EnsureCanPerform(IOrganization organization, OrganizationPermissionAction action, SecurityPrincipal securityPrincipal)
        {
            if (CanPerform(organization, action, securityPrincipal) == false)
            {
                throw new SecurityException("User cannot {0}".FormatWith(action), SecurityText.PermissionDenied.FormatWith(action), SecurityText.PermissionDenied.FormatWith(action.GetLocalized()));
            }
        }

        /// <summary>
        /// Accepts any enum action, so organization, resource or other action enums can be checked
        /// against the organization's effective permissions.
        /// </summary>
        public static bool CanPerform(IOrganization organization, Enum action, SecurityPrincipal securityPrincipal)
        {
            return CanPerform(organization, new PermissionActionConstraint(action), securityPrincipal);
        }

        public static bool CanPerform(IOrganization organization, IPermissionActionConstraint action, SecurityPrincipal securityPrincipal)
        {
            return CanPerform(securityPrincipal, PermissionsProvider.GetOrganizationEffectivePermissions(organization, securityPrincipal), action);
        }

        private static bool CanPerform(SecurityPrincipal securityPrincipal, Permissions permissions, IPermissionActionConstraint action)
        {
            // Support and system users pass every permission check without the permissions being
            // evaluated.
            if (User.IsSupportOrSystemUser(securityPrincipal))
            {
                return true;
            }

            // The constraint drives the visitor, so composite constraints are evaluated part by
            // part against the same permissions.
            return action.Accept(new EvaluatePermissionsVisitor(permissions));
        }

        public static void EnsureCanDesign(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
        {
            if (CanDesignType(organization, resourceType, securityPrincipal) == false)
            {
                throw new SecurityException("User cannot design " + resourceType.Name + " resource", SecurityText.PermissionDeniedForType.FormatWith(ResourceTypeManager.GetResourceTypeName(resourceType)), SecurityText.PermissionDeniedForType.FormatWith(ResourceTypeManager.GetLocalizedResourceTypeName(resourceType)));
            }
        }

        public static bool CanDesignAnyResource(IOrganization organization, SecurityPrincipal securityPrincipal)
        {
            // True as soon as one registered resource type is designable, and false when no types
            // are registered.
            return ResourceTypeManager.ResourceTypes.Any(resourceType => CanDesignType(organization, resourceType, securityPrincipal));
        }

        public static bool CanManageSecurityOrDesignAnyResource(IEnumerable<Role> roles)
        {
            // Works from roles rather than a principal, so there is no support or system bypass
            // and no licensing check here.
            var permissions = PermissionsProvider.GetEffectivePermissions(roles);
            return permissions.CanPerform(GlobalPermissionAction.ManageSecurity) ||
                   permissions.CanPerform(OrganizationPermissionAction.ManageSecurity) ||
                   Enum.GetValues(typeof(ResourceDesignPermissionAction)).Cast<ResourceDesignPermissionAction>().Any(permission => permissions.CanPerform(permission));
        }

        public static bool CanDesignType(Resource resource, SecurityPrincipal securityPrincipal)
        {
            // System content is judged against the current organization, while other resources
            // resolve their organization from their own properties; a null organization makes
            // CanPerformAction return false.
            return
                CanDesignType(
                    resource.IsSystemContent
                        ? Organization.Current
                        : new ResourceOrganizationResolver(PolicyAccess.Instance, Persistence.PersistenceSettings.Manager).Organization(resource.Properties),
                    resource.GetType(),
                    securityPrincipal);
        }

        public static bool CanDesignType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
        {
            return CanPerformAction(organization, resourceType, securityPrincipal, p => p.Design);
        }

        public static bool CanOpenType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
        {
            return CanPerformAction(organization, resourceType, securityPrincipal, p => p.Open);
        }

        /// <summary>
        /// The getConstraint selector picks which part of the type's requirements applies, such as
        /// Design for CanDesignType and Open for CanOpenType.
        /// </summary>
        private static bool CanPerformAction(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal, Func<PermissionRequirements, IPermissionActionConstraint> getConstraint)
        {
            if (organization == null)
            {
                // With no organization there are no permissions to evaluate, so access is denied.
                return false;
            }

            var permissionRequirements = ResourceTypeManager.GetTypeInfo(resourceType).PermissionRequirements;
            var permissions = PermissionsProvider.GetOrganizationEffectivePermissions(organization, securityPrincipal);

            // Licensing is checked first, and the permission check runs only when the type is
            // licensed.
            return IsResourceTypeLicensed(permissionRequirements, securityPrincipal) &&
                CanPerform(securityPrincipal, permissions, getConstraint(permissionRequirements));
        }

        public static void EnsureCanManageResource(Resource resource, SecurityPrincipal securityPrincipal)
        {
            EnsureCanManageResource(resource.Properties, securityPrincipal);
        }

        public static void EnsureCanManageResource(ResourceProperties resourceProperties, SecurityPrincipal securityPrincipal)
        {
            // A solution block is checked before the policy, so blocked content fails with the
            // solution-specific message even for users who hold ManageResources.
            if (SolutionContentAccess.EditingBlockedBySolution(resourceProperties, securityPrincipal))
            {
                throw new SecurityException(
                    resourceProperties,
                    "User cannot manage solution content",
                    SecurityText.SolutionContentPermissionDenied.FormatWith(resourceProperties.Name.Value),
                    SecurityText.SolutionContentPermissionDenied_Simple);
            }

            if (CanPerform(resourceProperties.Policy, ResourcePermissionAction.ManageResources, securityPrincipal) == false)
            {
                throw new SecurityException(
                    resourceProperties,
                    "User cannot manage resource",
                    SecurityText.ResourcePermissionDenied.FormatWith(resourceProperties.Name.Value, SecurityText.ResourcePermissionAction_ManageResources),
                    SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static void EnsureCanUse(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            if (CanUse(resourceProperties, principal) == false)
            {
                throw new SecurityException(
                    resourceProperties,
                    "User cannot use resource",
                    SecurityText.ResourcePermissionDenied.FormatWith(resourceProperties.Name.Value, SecurityText.ResourcePermissionAction_View),
                    SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static void EnsureCanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            if (CanOpen(resourceProperties, principal) == false)
            {
                // Unlike the other resource checks, both user-facing messages here are the simple
                // text, with no resource name.
                throw new SecurityException(
                    resourceProperties,
                    "User cannot open resource",
                    SecurityText.ResourcePermissionDenied_Simple,
                    SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static bool CanUse(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            // Each resource check takes one facet, such as Use, Open or ManageResources, of the
            // combined requirements for the resource and its container ancestors.
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).Use, principal);
        }

        public static bool CanOpen(Resource resource, SecurityPrincipal principal)
        {
            return CanOpen(resource.Properties, principal);
        }

        public static bool CanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).Open, principal);
        }

        public static bool CanManageResources(Resource resource, SecurityPrincipal securityPrincipal)
        {
            return CanManageResources(resource.Properties, securityPrincipal);
        }

        public static bool CanManageResources(ResourceProperties resourceProperties, SecurityPrincipal securityPrincipal)
        {
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).ManageResources, securityPrincipal);
        }

        public static bool CanImport(Resource resource, SecurityPrincipal securityPrincipal)
        {
            var resourceProperties = resource.Properties;
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).Import, securityPrincipal);
        }

        public static void EnsureCanDistribute(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            if (CanDistribute(resourceProperties, principal) == false)
            {
                throw new SecurityException(resourceProperties, "User cannot distribute resource", SecurityText.ResourcePermissionDenied.FormatLocal(resourceProperties.Name.Value, SecurityText.ResourcePermissionAction_Distribute), SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static void EnsureCanExplore(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            if (CanExplore(resourceProperties, principal) == false)
            {
                throw new SecurityException(resourceProperties, "User cannot explore resource", SecurityText.ResourcePermissionDenied.FormatLocal(resourceProperties.Name.Value, SecurityText.OrganizationPermissionAction_Explore), SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static bool CanDistribute(Resource resource, SecurityPrincipal principal)
        {
            return CanDistribute(resource.Properties, principal);
        }

        public static bool CanDistribute(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).Distribute, principal);
        }

        public static bool CanExplore(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            // Explore is checked as a fixed organization-level action against the resource's
            // permissions, not taken from the type requirements, although solution and licensing
            // checks still apply.
            return CanPerform(
                resourceProperties,
                new PermissionActionConstraint(OrganizationPermissionAction.Explore),
                principal);
        }

        public static void EnsureCanManageSecurity(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            // Checks ManageSecurity against the resource's own persisted policy rather than the
            // cascading type requirements that CanManageSecurity uses.
            EnsureCanManageSecurity(resourceProperties, resourceProperties.Policy.PersistedValue, principal);
        }

        public static void EnsureCanManageSecurity(Resource resource, SecurityPrincipal principal)
        {
            EnsureCanManageSecurity(resource.Properties, resource.Properties.Policy.PersistedValue, principal);
        }

        private static void EnsureCanManageSecurity(ResourceProperties resourceProperties, Policy policy, SecurityPrincipal securityPrincipal)
        {
            if (CanPerform(policy, ResourcePermissionAction.ManageSecurity, securityPrincipal) == false)
            {
                throw new SecurityException(resourceProperties, "User cannot manage security for resource", SecurityText.ResourcePermissionDenied.FormatWith(resourceProperties.Name.Value, SecurityText.ResourcePermissionAction_ManageSecurity), SecurityText.ResourcePermissionDenied_Simple);
            }
        }

        public static bool CanManageSecurity(Resource resource, SecurityPrincipal principal)
        {
            return CanManageSecurity(resource.Properties, principal);
        }

        public static bool CanManageSecurity(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            return CanPerform(resourceProperties, PermissionRequirements(resourceProperties).ManageSecurity, principal);
        }

        public static bool CanPerform(ResourceProperties resourceProperties, IPermissionActionConstraint required, SecurityPrincipal principal)
        {
            // Any constraint that includes ManageResources fails at once for solution-blocked
            // content, before permissions are fetched.
            if (required.PermissionActions.Contains(ResourcePermissionAction.ManageResources) && SolutionContentAccess.EditingBlockedBySolution(resourceProperties, principal))
            {
                return false;
            }

            Permissions effectivePermissions = GetResourcePermissions(resourceProperties, principal);
            // The resource type and ancestor requirements must be licensed, and then the
            // resource's effective permissions must satisfy the constraint.
            return IsResourceTypeLicensed(PermissionRequirements(resourceProperties), principal) && CanPerform(principal, effectivePermissions, required);
        }

        static bool IsResourceTypeLicensed(PermissionRequirements permissionRequirements, SecurityPrincipal securityPrincipal)
        {
            // Only system users, whether current or given, skip licensing; support users still
            // need the features even though they skip permission checks.
            if (User.CurrentUserIsSystem || User.IsSystemUser(securityPrincipal))
            {
                return true;
            }

            // The visitor tests the required licensed-feature constraint against the installed
            // feature provider.
            return permissionRequirements.RequiredLicensedFeatures.Accept(new EvaluateLicenseFeatureConstraintVisitor(GarmeFen.Licensing.LicensedFeaturesProvider.Instance));
        }

        static Permissions GetResourcePermissions(ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            return PermissionsProvider.GetResourceEffectivePermissions(resourceProperties, principal);
        }

        private static PermissionRequirements PermissionRequirements(ResourceProperties resourceProperties)
        {
            // Collects type info for every ancestor and keeps only container types, since only
            // containers pass requirements down to descendants.
            var ascendantContainerTypeInfo = resourceProperties.AncestryProperties.Select(p => ResourceTypeManager.GetTypeInfo(p.ResourceType))
                                                               .Where(t => t.IsContainer);

            var ascendantRequirements = ascendantContainerTypeInfo.Select(t => t.DescendantCascadingPermissionRequirements);

            var typeInfo = ResourceTypeManager.GetTypeInfo(resourceProperties.ResourceType);

            // The resource type's own requirements go first; for example, a resource with two
            // container ancestors yields a composite of three requirement sets.
            var requirements = ascendantRequirements.Prepend(typeInfo.PermissionRequirements);

            return new CompositePermissionRequirements(requirements);
        }

        private static bool CanPerform(Policy policy, Enum action, SecurityPrincipal securityPrincipal)
        {
            // Policy-based checks take effective permissions from PermissionsService.Current, not
            // from the PermissionsProvider used by the other checks.
            Permissions effectivePermissions = PermissionsService.Current.GetEffectivePermissions(policy, securityPrincipal);

            return CanPerform(securityPrincipal, effectivePermissions, new PermissionActionConstraint(action));
        }

        /// <summary>
        /// Default used when no solution content access is configured; it never blocks editing, so
        /// resource checks then depend only on permissions and licensing.
        /// </summary>
        class NullSolutionContentAccess : ISolutionContentAccess
        {
            public bool EditingBlockedBySolution(ResourceProperties resource, SecurityPrincipal user)
            {
                return false;
            }
        }
    }
}
