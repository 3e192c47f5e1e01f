/*
 * Tests four security lookups against Moq mocks: the drill-through checker, the profile directory,
 * the provider of principals with access to a resource, and the cleaner of model process
 * artifacts. Each mock answers only for the exact arguments it was set up with. An assertion
 * therefore passes only if the class under test asks with those same principals and resources. The
 * only shared state is the read-only _ann user.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class SecurityLookupTests
    {
        /// <summary>
        /// Every test and mock compares against this one instance, and nothing writes to it.
        /// </summary>
        private readonly User _ann = new User("Ann", "ann", "ann", "ann-id");

        [Fact]
        public void DrillThroughIsRefusedForATargetTheUserMayNotOpen()
        {
            var allowed = new ResourceProperties { Id = Guid.NewGuid() };
            var denied = new ResourceProperties { Id = Guid.NewGuid() };
            // Moq's LINQ form fixes CanOpen for each exact pair of arguments. Any other pair falls
            // back to false, the default for bool.
            var security = Mock.Of<ISecurityService>(s => s.CanOpen(allowed, _ann) == true && s.CanOpen(denied, _ann) == false);
            var checker = new DrillThroughSecurityChecker(security, new SpecifiedUserProvider(_ann));

            Assert.True(checker.CanDrillThrough(allowed));
            Assert.False(checker.CanDrillThrough(denied));
            // A provider that holds no user must make the checker refuse even the target Ann may
            // open. CanOpen for a null user was never set up, so it also answers false.
            Assert.False(new DrillThroughSecurityChecker(security, new SpecifiedUserProvider(null)).CanDrillThrough(allowed));
        }

        [Fact]
        public void ProfileDirectoryFindsUsersOfTheIssuerTheirGroupsAndInvitedUsers()
        {
            // Bob carries the issuer that the lookups below query, plus a Sales group claim. Eve's
            // issuer differs, so both user lookups must leave her out.
            var bob = new User("Bob", "bob", "bob", new ClaimsId { Name = "bob", OriginalIssuer = "https://idp", GroupClaims = { "Sales" } });
            var eve = new User("Eve", "eve", "eve", new ClaimsId { Name = "eve", OriginalIssuer = "https://other" });
            var invitationId = Guid.NewGuid();
            // The invited user's id is an InvitedUserId keyed by invitationId, and the lookup
            // below finds it by that Guid alone.
            var invited = new User("x@example.com", "x@example.com", "x@example.com", new InvitedUserId { Id = invitationId, EmailAddress = "x@example.com" });
            var sales = new Group("Sales");
            // One profile list mixes ordinary users, an invited user and a group, so each lookup
            // must pick out the kind of principal it needs.
            var persistence = Mock.Of<IPersistenceManager>(p => p.AllProfiles == new[]
            {
                new Profile { SecurityPrincipal = bob }, new Profile { SecurityPrincipal = eve },
                new Profile { SecurityPrincipal = invited }, new Profile { SecurityPrincipal = sales }
            });
            var directory = new ProfileDirectoryAccess(persistence);

            Assert.Equal(new[] { bob }, directory.FindAllUsers("https://idp"));
            // Only Bob carries the Sales claim under the queried issuer, so he alone is expected
            // back.
            Assert.Equal(new[] { bob }, directory.GetAllUsersInGroup(sales, "https://idp"));
            // The lower-case fragment "sal" must match "Sales", so the name search is expected to
            // ignore case and accept part of a name. Users are not returned by it.
            Assert.Equal(new[] { sales }, directory.FindGroupsByName("sal"));
            Assert.Same(invited, directory.GetInvitedUserFromMatchedProfile(invitationId));
            // An unknown invitation id yields null instead of throwing.
            Assert.Null(directory.GetInvitedUserFromMatchedProfile(Guid.NewGuid()));
        }

        [Fact]
        public void UsersWithAccessAreTheOpeningPrincipalsWithGroupsExpanded()
        {
            var bob = new User("Bob", "bob", "bob", "bob-id");
            var sales = new Group("Sales");
            var resource = new ResourceProperties { Id = Guid.NewGuid() };
            // Only Ann and the Sales group have profiles. Bob has none, so he can appear only
            // through group expansion.
            var persistence = Mock.Of<IPersistenceManager>(p => p.AllProfiles == new[] { new Profile { SecurityPrincipal = _ann }, new Profile { SecurityPrincipal = sales } }
                && p.AllPolicies == Array.Empty<Policy>());
            // Bob may open the resource but has no profile, and Ann has a profile but may not open
            // it. So the direct list is expected to hold only Sales.
            var security = Mock.Of<ISecurityService>(s => s.CanOpen(resource, sales) == true && s.CanOpen(resource, bob) == true && s.CanOpen(resource, _ann) == false);
            var directory = new Mock<IUserDirectory>();
            // The directory returns Bob only when Sales is among the principals it is given, and
            // nothing otherwise. GetAllUsersWithAccess must therefore pass the direct principals
            // on to it.
            directory.Setup(d => d.GetAllUsers(It.IsAny<System.Collections.Generic.IEnumerable<SecurityPrincipal>>()))
                .Returns((System.Collections.Generic.IEnumerable<SecurityPrincipal> principals) => System.Linq.Enumerable.Contains(principals, sales) ? new[] { bob } : Array.Empty<User>());
            var provider = new ResourceSecurityPrincipalProvider(persistence, security, directory.Object);

            Assert.Equal(new SecurityPrincipal[] { sales }, provider.GetDirectPrincipalsWithAccess(resource));
            Assert.Equal(new[] { bob }, provider.GetAllUsersWithAccess(resource));
        }

        [Fact]
        public void ModelProcessArtifactsOfTheOrganizationAreDeletedAsTheUser()
        {
            var organization = new Organization { Id = Guid.NewGuid() };
            var artifact = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "ModelProcessArtifactResource" };
            var resources = new Mock<ISecureResourceProvider>();
            // The mock applies the first filter the cleaner passes to the artifact. It returns the
            // artifact only if that filter accepts a resource of type
            // ModelProcessArtifactResource, so the result depends on the filter the cleaner
            // builds.
            resources.Setup(r => r.SearchAllResourceProperties(organization.Id, _ann, It.IsAny<ISearchFilter[]>()))
                .Returns((Guid _, SecurityPrincipal _, ISearchFilter[] filters) =>
                    filters[0].ResourceMatchesFilter(artifact, () => null) ? new[] { artifact } : Array.Empty<ResourceProperties>());
            var persistence = new Mock<IPersistenceManager>();

            new ModelProcessArtifactsCleaner(resources.Object, Mock.Of<ISecurityService>(), persistence.Object)
                .ClearModelProcessArtifactsForOrg(organization, _ann);

            // The delete must happen exactly once, under the lower-case name that Ann's user
            // carries, and not under her display name.
            persistence.Verify(p => p.DeleteResource(artifact, "ann"), Times.Once);
        }
    }
}
