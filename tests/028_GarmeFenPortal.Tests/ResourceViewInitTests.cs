using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using Moq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ResourceViewInitTests
    {
        // A Web Forms resource view (the properties view the resource container loads for the Properties mode) runs its
        // init in its state pocket: it takes its parts through the portal's injector and keeps the resource's view
        // state; the script it hands its client carries the info model the portal's factory builds for the resource.
        [Fact]
        public void AResourceViewsInitHandsItsClientTheResourcesInfoModel()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // As UserModule registers them for a user without a profile: kept in memory only.
            builder.RegisterInstance(new GarmeFen.Core.Security.ProfileOptions(null, Guid.Empty)).As<GarmeFen.Core.Security.IProfileOptions>();
            // No routes or content paths are set up outside the start: the links and icons are not under test.
            builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.Api.IResourceUrlResolver>()).As<Pelvazo.Web.Core.Api.IResourceUrlResolver>();
            builder.RegisterInstance(Mock.Of<IResourceIconProvider>()).As<IResourceIconProvider>();
            var container = builder.Build();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            var persistence = PersistenceSettings.Manager;
            PersistenceSettings.Manager = Mock.Of<IPersistenceManager>(); // no database: the resource is not stored
            var (previous, global) = (HttpContext.Current, GlobalScope.GlobalContainer);
            GlobalScope.GlobalContainer = container;
            // A request of a page with a session, as the resource container's: the state pockets live in the session.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            try
            {
                var folder = new Folder("Sales") { Notes = "Regional reports" };
                var view = new ResourcePropertiesView { ID = "ResourceControlProperties" };
                view.InitializeStatePocket("pocket");
                view.ResourceReference = new MemoryResourceReference(folder);
                string script;
                IViewState kept = null;
                using (FakeInjection.Override(container.Resolve<IFakeInjector>()))
                {
                    // The page's init, as it reaches the view once the resource container has added it.
                    typeof(Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { EventArgs.Empty });
                    var descriptor = Assert.Single(view.GetScriptDescriptors());
                    script = (string)typeof(ScriptDescriptor).GetMethod("GetScript", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(descriptor, null);
                    FakeInjection.Construct.With((IViewStateRepository viewStates) => kept = viewStates.Load((string)StaticStatePocketProvider.GetExisting("pocket")["ResourceViewStateKey"]));
                }

                Assert.Same(folder, Assert.IsType<ResourcePropertiesViewState>(kept).Resource);
                const string infoProperty = "\"ResourceInfo\":";
                var info = JObject.Load(new JsonTextReader(new StringReader(script.Substring(script.IndexOf(infoProperty, StringComparison.Ordinal) + infoProperty.Length))));
                Assert.Equal(folder.Id, (Guid)info["ResourceId"]);
                Assert.Equal("Sales", (string)info["Name"]);
                Assert.Equal("Regional reports", (string)info["Notes"]);
                Assert.False((bool)info["IsPersisted"]);
            }
            finally
            {
                (HttpContext.Current, GlobalScope.GlobalContainer) = (previous, global);
                PersistenceSettings.Manager = persistence;
            }
        }
    }
}
