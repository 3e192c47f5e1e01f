using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security;

/// <summary>
/// An organization's default roles for a licence: the administrator and API-user roles always; the designer roles
/// (model designer, report designer, analyst, full designer) when the licence allows designers, the consumer role
/// when it allows users, the viewer role when it allows viewers, the partner role when it counts partners (a count
/// of zero allows none; no count, no limit). A default role is known by its default name.
/// </summary>
[SingleInstance(As = [typeof(IDefaultRolesSetup)])]
public class DefaultRolesSetup(IRoles roles) : IDefaultRolesSetup
{
    public void CreateDefaultRolesIfNeeded(Organization organization, ILicenseWrapper licenseWrapper)
    {
        var existing = roles.Organization(organization.TypedId).ToList();
        foreach (var missing in DefaultRolesFor(licenseWrapper).Where(d => RoleNamed(existing, d.Name) == null))
            roles.Create(missing.Create(organization));
    }

    /// <summary>
    /// A default role the organization has gets its default permissions back; one it lacks is created.
    /// </summary>
    public void ResetDefaultRoles(Organization organization, ILicenseWrapper licenseWrapper)
    {
        var existing = roles.Organization(organization.TypedId).ToList();
        foreach (var (name, create, reset) in DefaultRolesFor(licenseWrapper))
        {
            var role = RoleNamed(existing, name);
            if (role == null)
            {
                roles.Create(create(organization));
                continue;
            }

            reset(role);
            roles.Save(role);
        }
    }

    private static Role RoleNamed(IEnumerable<Role> existing, LocalizableString name) =>
        existing.FirstOrDefault(r => r.Name?.DefaultCultureValue == name.DefaultCultureValue);

    private static IEnumerable<(LocalizableString Name, Func<Organization, Role> Create, Action<Role> Reset)> DefaultRolesFor(ILicenseWrapper license)
    {
        yield return (DefaultRoles.AdministratorRoleName, DefaultRoles.Administrator, r => r.ResetDefaultAdministratorRoleProperties());
        if (license.NewLicenseFormat ? license.DesignersCount != 0 : license.UserCount != 0)
        {
            yield return (DefaultRoles.ModelDesignerRoleName, DefaultRoles.ModelDesigner, r => r.ResetDefaultModelDesignerRoleProperties());
            yield return (DefaultRoles.ReportDesignerRoleName, DefaultRoles.ReportDesigner, r => r.ResetDefaultReportDesignerRoleProperties());
            yield return (DefaultRoles.AnalystRoleName, DefaultRoles.Analyst, r => r.ResetDefaultAnalystRoleProperties());
            yield return (DefaultRoles.FullDesignerRoleName, DefaultRoles.FullDesigner, r => r.ResetDefaultFullDesignerRoleProperties());
        }
        if (license.NewLicenseFormat ? license.ConsumersCount != 0 : license.UserCount != 0)
            yield return (DefaultRoles.ConsumerRoleName, DefaultRoles.Consumer, r => r.ResetDefaultConsumerRoleProperties());
        if (license.ViewerCount != 0)
            yield return (DefaultRoles.ViewerRoleName, DefaultRoles.Viewer, r => r.ResetDefaultViewerRoleProperties());
        if (license.PartnersCount.HasValue && license.PartnersCount != 0)
            yield return (DefaultRoles.PartnerRoleName, DefaultRoles.Partner, r => r.ResetDefaultPartnerRoleProperties());
        yield return (DefaultRoles.ApiUserRoleName, DefaultRoles.ApiUser, r => r.ResetDefaultApiUserRoleProperties());
    }
}
