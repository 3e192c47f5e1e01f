using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Moq;
using Pelvazo.Collections;
using Xunit;

namespace GarmeFen.Core.Tests
{
    /// <summary>
    /// An organization's viewer and consumer roles are found among its own stored roles (the viewer by its built-in
    /// flag, the consumer by its default name); an organization without an API-user role has none.
    /// </summary>
    public class RolesTests
    {
        [Fact]
        public void ViewerAndConsumerRolesAreFoundAmongTheOrganizationsRoles()
        {
            var orgId = new OrganizationId(Guid.NewGuid());
            var admin = new Role { Id = Guid.NewGuid(), Name = DefaultRoles.AdministratorRoleName, IsBuiltInAdminRole = true };
            var viewer = new Role { Id = Guid.NewGuid(), Name = DefaultRoles.ViewerRoleName, IsBuiltInViewerRole = true };
            var consumer = new Role { Id = Guid.NewGuid(), Name = DefaultRoles.ConsumerRoleName };
            var persistence = new Mock<IPersistenceManager>();
            persistence.Setup(p => p.GetRoles(orgId.Value)).Returns(new[] { admin, viewer, consumer });
            var roles = new Roles(persistence.Object);

            Assert.Equal(viewer, roles.ViewerRole(orgId).OrNull());
            Assert.Equal(consumer, roles.ConsumerRole(orgId).OrNull());
            Assert.Null(roles.ApiUserRole(orgId).OrNull());
        }
    }
}
