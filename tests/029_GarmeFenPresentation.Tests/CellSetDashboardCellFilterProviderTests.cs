/*
 * Checks that an analysis connected to the Sales catalog still hands back filters it holds under
 * the Budget catalog when asked for Budget.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.Olap;
using Pelvazo.Query;
using Xunit;

// The filters a dashboard cell's analysis passes on, per catalog.
public class CellSetDashboardCellFilterProviderTests
{
    // Resources look their type info up on construction (as ChartCommandTests sets it up).
    public CellSetDashboardCellFilterProviderTests()
    {
        var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
        builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
            p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
        builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
        // The container is built over the attributed classes of the core resource and theme
        // assemblies, and the type info manager it resolves becomes the process-wide instance.
        ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
    }

    [Fact]
    public void FiltersForAnotherCatalogArePassedOn()
    {
        // The analysis connects to catalog Sales and cube Orders, so filters keyed to Budget
        // belong to another catalog.
        var analysis = new Analysis { Connection = new CubeConnectionInfo(ServerConnectionInfo.Null, "Sales", "Orders") };
        // Adds a filter entry under the Budget catalog and the Plan cube; the assertion expects
        // this one entry back.
        analysis.Filters.ForConnection(new ConnectionKey("Budget", null, "Plan", null));
        // DefaultValue.Mock makes the view state's members return mocks instead of null.
        var viewState = new Mock<ICellSetViewState> { DefaultValue = DefaultValue.Mock };

        var filters = new CellSetDashboardCellFilterProvider(analysis, viewState.Object).FilterComponentsForCatalog("Budget");

        Assert.Single(filters.ToList());
    }
}
