using System;
using System.IO;
using System.Web;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ResourceViewInitTests
    {
        // A Web Forms resource view's init (InteractiveResourceControl.OnInitSafe) takes its parts from its state
        // pocket's scope through the portal's injector, among them the before-save handler and the info model
        // factory, whose model is what the view hands its client script.
        [Fact]
        public void AResourceViewsInitResolvesItsPartsAndItsInfoModelDescribesTheResource()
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
            try
            {
                IResourceControlBeforeSaveHandler beforeSave = null;
                IResourceInfoViewModelFactory infoFactory = null;
                using (FakeInjection.Override(container.Resolve<IFakeInjector>()))
                {
                    FakeInjection.ForStatePocket("pocket").With(delegate(IResourceControlBeforeSaveHandler resourceControlBeforeSaveHandler, IResourceInfoViewModelFactory viewModelFactory)
                    {
                        beforeSave = resourceControlBeforeSaveHandler;
                        infoFactory = viewModelFactory;
                    });
                }

                var folder = new Folder("Sales") { Notes = "Regional reports" };
                beforeSave.OnBeforeSave(folder);
                var previous = HttpContext.Current;
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
                ResourceInfoViewModel info;
                try
                {
                    info = infoFactory.Create(folder);
                }
                finally
                {
                    HttpContext.Current = previous;
                }

                Assert.Equal(folder.Id, info.ResourceId);
                Assert.Equal("Sales", info.Name);
                Assert.Equal("Regional reports", info.Notes);
                Assert.False(info.IsPersisted);
                Assert.Equal(0, info.PermalinkCount);
            }
            finally
            {
                PersistenceSettings.Manager = persistence;
            }
        }
    }
}
