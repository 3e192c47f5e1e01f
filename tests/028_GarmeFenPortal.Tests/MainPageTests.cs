/*
 * Checks that the Main page's reset-default-roles action changes nothing for a user whose global
 * permissions hold only ReadAllGroups. Private fields are set by reflection, and three static
 * providers are replaced with mocks and restored in finally.
 */
using System;
using System.Reflection;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal;
using Moq;
using Pelvazo.Security;
using Xunit;

// The Debug tab's server actions of Main.aspx run only for a user holding the global permission they need.
public class MainPageTests
{
    [Fact]
    public void ResettingEveryOrganizationsDefaultRolesNeedsMoreThanReadingAllGroups()
    {
        var defaultRoles = new Mock<IDefaultRolesSetup>();
        var persistence = new Mock<IPersistenceManager>();
        // There is one organization, so a permitted call would reach ResetDefaultRoles at least
        // once.
        persistence.Setup(p => p.AllOrganizations).Returns(new[] { new Organization { Id = Guid.NewGuid() } });
        var permissions = new Mock<IPermissionsProvider>();
        permissions.Setup(p => p.GetGlobalEffectivePermissions(It.IsAny<SecurityPrincipal>()))
            .Returns(new Permissions(new Enum[] { GlobalPermissionAction.ReadAllGroups }));
        var main = new Main();
        SetField(main, "_defaultRolesSetup", defaultRoles.Object);
        SetField(main, "_licenseStore", Mock.Of<ILicenseStore>());

        var (identity, manager, provider) = (IdentityProvider.Current, PersistenceSettings.Manager, SecurityService.PermissionsProvider);
        IdentityProvider.Current = Mock.Of<ICurrentIdentityProvider>();
        PersistenceSettings.Manager = persistence.Object;
        SecurityService.PermissionsProvider = permissions.Object;
        try
        {
            // Any exception is captured, so the outcome is judged only by the verification below.
            Record.Exception(() => main.Ribbon_ResetDefaultRoles(null, null));
        }
        finally
        {
            (IdentityProvider.Current, PersistenceSettings.Manager, SecurityService.PermissionsProvider) = (identity, manager, provider);
        }

        // ReadAllGroups alone must not let the reset run for any organization.
        defaultRoles.Verify(d => d.ResetDefaultRoles(It.IsAny<Organization>(), It.IsAny<ILicenseWrapper>()), Times.Never());
    }

    /// <summary>
    /// Writes a private instance field of Main by name.
    /// </summary>
    private static void SetField(Main main, string name, object value) =>
        typeof(Main).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, value);
}
