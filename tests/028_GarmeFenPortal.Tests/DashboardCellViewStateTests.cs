/*
 * Builds the portal container with an AmbientRequestContext and installs its resource type info
 * manager into the static. It makes view states by hand for a dashboard with a slicer cell and a
 * sliced cell. Then it runs IDashboardCellViewStateInitializer once per cell over one shared
 * dictionary. The test checks the sliced cell's colour override and its filter providers. Dispose
 * puts back the type info manager that was in place before.
 */
using System;
using System.IO;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;
using CellComponent = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards.Cell;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class DashboardCellViewStateTests : IDisposable
    {
        /// <summary>
        /// Captured when the test class is constructed. xUnit makes one instance per test and calls
        /// Dispose after it, so each test restores the static it found.
        /// </summary>
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;

        public void Dispose() => ResourceTypeInfoManager.Instance = _typeInfos;

        [Fact]
        public void TheMvcDashboardsCellViewStatesTakeTheCellsColoursAndTheFiltersOfItsSlicerCell()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            var container = builder.Build();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();

            var slicerCell = new DashboardCell();
            var slicedCell = new DashboardCell();
            // The sliced cell names its slicer by the slicer cell's InstanceId.
            slicedCell.SlicerInstanceIds.Add(slicerCell.InstanceId);
            var dashboard = new Dashboard();
            dashboard.Layout.RootNode = new DashboardNode { Children = { new DashboardNode { Cell = slicerCell }, new DashboardNode { Cell = slicedCell } } };
            dashboard.CellInformation[slicerCell.InstanceId] = new DashboardCellInfo(new ResourceReference<Resource>(new Slicer()));
            var slicedInfo = new DashboardCellInfo(new ResourceReference<Resource>(new Slicer()));
            slicedInfo.CellStyles.ResourceForWrite[CellComponent.BackgroundColor] = "#336699";
            dashboard.CellInformation[slicedCell.InstanceId] = slicedInfo;

            // The resource types' view-state factories come with BIResourcesPlugin: the cells' view states are made here.
            var viewStates = new System.Collections.Generic.Dictionary<Guid, DashboardCellViewState>();
            foreach (var cell in dashboard.CellInformation)
            {
                // Each cell's key is a child of "dashboard" named by its cell id, and its resource
                // view state is a child of that key named "resource".
                var key = new ViewStateKey("dashboard").GenerateChild(cell.Key.ToString());
                viewStates[cell.Key] = new DashboardCellViewState(key, new ResourceViewState<Slicer>((Slicer)cell.Value.Resource, key.GenerateChild("resource")), null);
            }
            var initializer = container.Resolve<IDashboardCellViewStateInitializer>();
            // Each call gets the whole dictionary, so initializing the sliced cell can reach the
            // slicer cell's view state.
            foreach (var cellId in dashboard.CellInformation.Keys)
            {
                initializer.Initialize(dashboard, cellId, viewStates);
            }

            var sliced = viewStates[slicedCell.InstanceId].ResourceViewState;
            Assert.Equal("#336699", sliced.ThemeOverrides[CellComponent.BackgroundColor]);
            // The slicer cell set no colour, so its override is null and the sliced cell's colour
            // does not leak into it.
            Assert.Null(viewStates[slicerCell.InstanceId].ResourceViewState.ThemeOverrides[CellComponent.BackgroundColor]);
            // The sliced cell's filters come from the dashboard, from its slicer cell (followed through the view
            // states) and from itself; no cell sets a filter here, so each gives none for the catalog.
            var providers = ((Slicer)sliced.Resource).FilterProviders;
            // Exactly one provider is an InterCellFilterProvider; the others may be of any type.
            Assert.Single(providers, p => p is GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.InterCellFilterProvider);
            Assert.All(providers, p => Assert.Empty(p.FilterComponentsForCatalog("Sales")));
        }
    }
}
