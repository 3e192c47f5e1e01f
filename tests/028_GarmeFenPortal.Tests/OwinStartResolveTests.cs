using System;
using System.IO;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Content;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class OwinStartResolveTests
    {
        [Fact]
        public void ContainerResolvesTheServicesTheOwinStartupAndItsObserversNeed()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            var container = builder.Build();

            Assert.IsType<UserTypeLicensing>(container.Resolve<IUserTypeLicensing>());
            Assert.IsType<WebResourceUrlResolver>(container.Resolve<IWebResourceUrlResolver>());
            Assert.IsType<MimeTypeDetector>(container.Resolve<IMimeTypeDetector>());
            Assert.IsType<TenantAdminInitializer>(container.Resolve<ITenantAdminInitializer>());
            Assert.IsType<ActiveDirectoryAuthenticationService>(container.Resolve<IActiveDirectoryAuthenticationService>());
            Assert.IsType<AbsoluteUrlResolver>(container.Resolve<IAbsoluteUrlResolver>());
            Assert.NotNull(container.Resolve<IAuthenticationMechanismProvider>());
        }

        [Fact]
        public void APooledImagesUrlGivesThePooledImage()
        {
            var url = ApplicationImagePool.Instance.Add(new ApplicationImage(new MemoryStream(new byte[] { 1, 2, 3 }), "image/png", 60), "/portal/");

            var resource = PooledImageUrlHelper.ResourceFromUrl(url);

            Assert.Equal(new byte[] { 1, 2, 3 }, resource.BinaryData);
            Assert.Null(PooledImageUrlHelper.ResourceFromUrl("/PooledImage/PooledImage?key=gone"));
        }
    }
}
