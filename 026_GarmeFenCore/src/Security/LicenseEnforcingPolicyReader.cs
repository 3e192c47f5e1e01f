using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security;

/// <summary>
/// A policy's principals and roles as the installed licence allows them. A role is at the viewer level (the built-in
/// viewer role), the designer level (it designs or manages security) or the user level (any other); a principal with
/// no role in the policy is a viewer. The licence allows a level unless its count for it is zero (no count, or a
/// negative one, is no limit): a legacy licence counts users (designers and users alike) and viewers, a JSON licence
/// designers and consumers (users) and no viewers. A principal is listed when the licence allows one of its levels;
/// principals mapped to permissions (not to roles) in a resource policy are listed as mapped.
/// </summary>
[SingleInstance(As = [typeof(ILicenseEnforcingPolicyReader)])]
public class LicenseEnforcingPolicyReader(ILicenseStore licenseStore, IPolicyHelper policyHelper, ISecurityService securityService)
    : ILicenseEnforcingPolicyReader
{
    private enum Level { Viewer, User, Designer }

    public IEnumerable<SecurityPrincipal> MappedPrinciples(Policy policy)
    {
        if (!policy.IsGlobalPolicy && !policy.IsOrganizationPolicy)
            return policy.Principals;

        var license = licenseStore.GetLicense();
        return policy.Principals.Where(principal =>
        {
            var roles = policyHelper.GetDirectlyAssignedRoles(principal, policy).ToList();
            return roles.Count == 0 ? Allows(license, Level.Viewer) : roles.Any(role => Allows(license, LevelOf(role)));
        }).ToList();
    }

    public IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy)
    {
        var license = licenseStore.GetLicense();
        return policyHelper.GetAssignedRoles(securityPrincipal, policy).Where(role => Allows(license, LevelOf(role))).ToList();
    }

    private Level LevelOf(Role role) =>
        role.IsBuiltInViewerRole ? Level.Viewer
        : securityService.CanManageSecurityOrDesignAnyResource(new[] { role }) ? Level.Designer
        : Level.User;

    private static bool Allows(ILicenseWrapper license, Level level) =>
        level switch
        {
            Level.Viewer => license.ViewerCount != 0,
            Level.User => license.NewLicenseFormat ? license.ConsumersCount != 0 : license.UserCount != 0,
            _ => license.NewLicenseFormat ? license.DesignersCount != 0 : license.UserCount != 0
        };
}
