/*
 * Checks that WebServiceSecurityContextHelper.RunAsSoapUser refuses a header that has a user name
 * but no password. The action is never invoked, and the failure callback builds the result from
 * the refusal message. IdentityProvider.Current is swapped for the call and restored in finally.
 */
using System;
using System.IO;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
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
        public void SoapCallWithoutAPasswordIsRefusedBeforeItRuns()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            // Resolved straight from the container, without a request scope.
            var helper = builder.Build().Resolve<WebServiceSecurityContextHelper>();
            var ran = false;
            var identity = IdentityProvider.Current;
            IdentityProvider.Current = Mock.Of<ICurrentIdentityProvider>();
            try
            {
                // The first lambda would record that it ran; the second turns the refusal message
                // into a failed result.
                var result = helper.RunAsSoapUser(new WebServiceSecurityHeader { UserName = "admin" },
                    () => { ran = true; return new ListWebServiceResult(true, null, new[] { "Default Organization" }); },
                    message => new ListWebServiceResult(false, message));

                Assert.False(ran);
                Assert.False(result.Success);
                // The exact refusal text the helper produces.
                Assert.Equal("Missing login credentials", result.Message);
            }
            finally
            {
                IdentityProvider.Current = identity;
            }
        }
    }
}
