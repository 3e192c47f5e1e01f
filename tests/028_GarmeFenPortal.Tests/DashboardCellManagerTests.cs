using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Moq;
using Xunit;
using CellComponent = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards.Cell;

namespace GarmeFen.Portal.Tests
{
    // The Web Forms dashboard designer keeps each cell in a child pocket of the dashboard's: the cell's pocket holds
    // its resource and the cell's colours over the dashboard's, which the cell's view state takes from the pocket.
    [Collection("PortalStatics")]
    public class DashboardCellManagerTests : IDisposable
    {
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;
        private readonly HttpContext _context = HttpContext.Current;

        public DashboardCellManagerTests()
        {
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
            ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();

            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public void Dispose()
        {
            ResourceTypeInfoManager.Instance = _typeInfos;
            HttpContext.Current = _context;
        }

        [Fact]
        public void A_cells_pocket_keeps_the_cells_colours_over_the_dashboards()
        {
            var cell = new DashboardCell();
            var dashboard = new Dashboard();
            dashboard.Layout.RootNode = new DashboardNode { Children = { new DashboardNode { Cell = cell } } };
            var cellInfo = new DashboardCellInfo(new ResourceReference<Resource>(new Slicer()));
            cellInfo.CellStyles.ResourceForWrite[CellComponent.BackgroundColor] = "#336699";
            dashboard.CellInformation[cell.InstanceId] = cellInfo;
            var key = Guid.NewGuid().ToString();
            StaticStatePocketProvider.GetOrCreate(key)[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(dashboard);

            var manager = new StatePocketDashboardCellManager(key, dashboard, new DashboardCellThemeOverrides(dashboard));
            manager.EnsureCellSetup();

            var cellPocket = StaticStatePocketProvider.GetExisting(manager.BuildCellStatePocketKey(cell.InstanceId));
            Assert.Equal("#336699", cellPocket.GetThemeOverrides()[CellComponent.BackgroundColor]);
            Assert.Same(cellInfo.ResourceReference, cellPocket[ResourceSessionExtensions.ResourceReferenceSessionKey]);
        }
    }
}
