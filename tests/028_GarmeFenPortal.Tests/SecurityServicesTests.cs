using System;
using System.IO;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class SecurityServicesTests
    {
        [Fact]
        public void ContainerResolvesTheSecurityAndProfileServicesApplicationStartSets()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            var container = builder.Build();

            Assert.IsType<PersistedPolicyAccess>(container.Resolve<IPolicyAccess>());
            Assert.IsType<PersistedPolicyHelper>(container.Resolve<IPolicyHelper>());
            Assert.IsType<PersistedProfileService>(container.Resolve<IProfileService>());
            Assert.IsType<MemorySecurityPrincipalProfileCache>(container.Resolve<ISecurityPrincipalProfileCache>());
            Assert.IsType<ProfileUserDirectory>(container.Resolve<IUserDirectory>());
            Assert.IsType<ProfileGroupProvider>(container.Resolve<IGroupProvider>());
            Assert.IsType<DirectorySecurityPrincipalProvider>(container.Resolve<ISecurityPrincipalProvider>());
            Assert.IsType<ProfileEmailAddressService>(container.Resolve<IEmailAddressService>());
            Assert.IsType<SupportedBlobFactory>(container.Resolve<IBlobFactory>());
            Assert.IsType<OrganizationResourcePathFactory>(container.Resolve<IOrganizationResourcePathFactory>());
            Assert.IsType<OrganizationResourcePathLoader>(container.Resolve<IOrganizationResourcePathLoader>());
        }
    }
}
