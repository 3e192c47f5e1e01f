/*
 * Tests profile creation, email address lookup and blob kind detection, all against mocks. Each
 * Service() call builds a new PersistedProfileService over the same persistence mock. Any state
 * carried from one call to the next therefore comes only from that mock's setups.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ProfileServiceTests
    {
        private readonly Mock<IPersistenceManager> _persistence = new Mock<IPersistenceManager>();

        /// <summary>
        /// The policy access object is shared by the helper and the service, both built on the one
        /// persistence mock.
        /// </summary>
        private PersistedProfileService Service()
        {
            var policies = new PersistedPolicyAccess(_persistence.Object);
            return new PersistedProfileService(_persistence.Object, new PersistedPolicyHelper(policies, _persistence.Object), policies);
        }

        [Fact]
        public void ProfileIsCreatedOnceUnderTheOrganizationAndNeverForTheSystemUser()
        {
            var ann = new User("Ann", "ann", "ann", "ann-id");
            var organizationMock = new Mock<IOrganization>();
            organizationMock.Setup(o => o.Id).Returns(new OrganizationId(Guid.NewGuid()));
            var organization = organizationMock.Object;

            var created = Service().GetOrCreateProfile(ann, organization);
            // Only after this setup does GetProfile return the created profile, so the next
            // GetOrCreateProfile finds it and does not create another.
            _persistence.Setup(p => p.GetProfile(ann)).Returns(created);

            Assert.Same(ann, created.SecurityPrincipal);
            Assert.Same(created, Service().GetOrCreateProfile(ann, organization));
            // The system user never gets a profile, and no CreateProfile call is made for it.
            Assert.Null(Service().GetOrCreateProfile(InternalUsers.SystemUser, organization));
            // Across all three calls CreateProfile runs exactly once, and it is keyed by the
            // organization id's Guid Value.
            _persistence.Verify(p => p.CreateProfile(created, organization.Id.Value), Times.Once);
            _persistence.Verify(p => p.CreateProfile(It.IsAny<Profile>(), It.IsAny<Guid>()), Times.Once);
        }

        [Fact]
        public void EmailAddressIsTheProfilesOrganizationAddressElseThePrincipals()
        {
            // The fifth constructor argument is the principal's own email address, which is the
            // fallback.
            var ann = new User("Ann", "ann", "ann", "ann-id", "ann@example.com");
            var organization = new Organization { Id = Guid.NewGuid() };
            var profile = new Profile { Id = Guid.NewGuid(), SecurityPrincipal = ann };
            // The profile cache mock returns this profile for Ann, so changes made later to its
            // options are seen by the service.
            var service = new ProfileEmailAddressService(Mock.Of<ISecurityPrincipalProfileCache>(c => c.GetExistingProfile(ann) == profile));

            Assert.Equal("ann@example.com", service.UserEmailAddress(organization, ann));
            // The options are per organization, set by TypedId; a non-empty address there takes
            // priority over the principal's own.
            profile.GetOptions(organization.TypedId).EmailAddress = "ann@work.example.com";
            Assert.Equal("ann@work.example.com", service.UserEmailAddress(organization, ann));
            // A different organization has no options address, so the principal's address comes
            // back.
            Assert.Equal("ann@example.com", service.UserEmailAddress(new Organization { Id = Guid.NewGuid() }, ann));
        }

        [Fact]
        public void BlobKindFollowsTheExtensionWhenTheBrowserSendsAnotherContentType()
        {
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            // Mock.Of matches its arguments by equality, so CsvBlob is chosen only if the factory
            // asks with extension ".csv" for "sales.CSV" and content type "text/csv". The
            // browser's value is not used for that lookup.
            var kinds = Mock.Of<ISupportedBlobs>(s => s.MatchingBlobType(new FileExtension(".csv"), "text/csv") == typeof(CsvBlob));
            var factory = new SupportedBlobFactory(kinds, new[] { new CsvBlob.CsvMimeTypeMappings() });
            var file = Mock.Of<IFile>(f => f.FileName == "sales.CSV" && f.MimeType == "application/vnd.ms-excel" && f.Data == new byte[] { 65 });

            var blob = factory.CreateBlob(file);

            Assert.IsType<CsvBlob>(blob);
            // The stored MIME type is the one that follows the extension; the name keeps the
            // original casing and the bytes are kept as given.
            Assert.Equal("text/csv", blob.MimeType);
            Assert.Equal("sales.CSV", blob.Name.DefaultCultureValue);
            Assert.Equal(new byte[] { 65 }, blob.BinaryData);
        }
    }
}
