using System;
using System.IO;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.WebServices.v60;
using Moq;
using Pelvazo.Security;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class SoapServiceTests
    {
        [Fact]
        public void SecurityServiceCallWithoutCredentialsIsRefusedBeforeItRuns()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            var container = builder.Build();
            var identity = IdentityProvider.Current;
            IdentityProvider.Current = Mock.Of<ICurrentIdentityProvider>();
            try
            {
                using (FakeInjection.Override(container.Resolve<IFakeInjector>()))
                {
                    var result = new SecurityService { SoapHeader = new WebServiceSecurityHeader { UserName = "admin" } }.ListOrganizations();

                    Assert.False(result.Success);
                    Assert.Equal("Missing login credentials", result.Message);
                    Assert.Null(result.List);
                }
            }
            finally
            {
                IdentityProvider.Current = identity;
            }
        }
    }
}
