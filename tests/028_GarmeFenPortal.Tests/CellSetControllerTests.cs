/*
 * Runs an ad hoc MDX query through CellSetController with the ADOMD layer mocked, then checks the
 * laid-out result. The constructor builds a resource type info manager from the resource and theme
 * assemblies and sets it as the static instance, and Dispose puts the saved one back. The
 * "PortalStatics" collection keeps classes that swap these statics from running at the same time.
 * The cube's answer has one measure on axis 0 and two years on axis 1, and the data manager is
 * reached through a static factory override that lasts only for a using block.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.ModelLinking;
using Xunit;
using PelvazoMember = Pelvazo.CubeModel.PelvazoMember;
using PelvazoTuple = Pelvazo.CubeModel.PelvazoTuple;

namespace GarmeFen.Portal.Tests
{
    // The cell set controller's ad hoc MDX: the cube's answer is laid out for the viewer as row/column headers (by
    // member index) and cells, with the query's duration (CellSetController.ExecuteMdx over 029's result builder).
    [Collection("PortalStatics")]
    public class CellSetControllerTests : System.IDisposable
    {
        /// <summary>
        /// Read at field initialization, before the constructor replaces the static, so Dispose can
        /// restore the value that was there before.
        /// </summary>
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;

        // Resources look their type info up on construction (as 029's CellSetResultBuilderTests sets it up).
        public CellSetControllerTests()
        {
            // The assembly provider mock names the resource and theme assemblies, and the
            // attributed classes of the same two assemblies are registered, so the resolved
            // manager knows their resource types.
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
            ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
        }

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so the static is
        /// restored after every test.
        /// </summary>
        public void Dispose() => ResourceTypeInfoManager.Instance = _typeInfos;

        [Fact]
        public void An_mdx_answer_is_laid_out_as_headers_and_cells()
        {
            var sales = new PelvazoMember("[Measures].[Sales]", "[Measures]") { Caption = "Sales" };
            // Each year member's unique name is built from its year, e.g. "[Date].[Year].&[2023]",
            // and its caption is the bare year.
            var years = new[] { "2023", "2024" }.Select(y => new PelvazoMember("[Date].[Year].&[" + y + "]", "[Date].[Year]") { Caption = y }).ToArray();
            var values = new[] { new PelvazoCell(1500.0, "1,500"), new PelvazoCell(20.0, "20") };
            var cellSet = new Mock<IPelvazoCellSet>();
            // Axis 0 (columns) carries one tuple holding Sales, and axis 1 (rows) carries one
            // tuple per year.
            cellSet.Setup(c => c.Axes).Returns(new List<PelvazoAxis>
            {
                new PelvazoAxis(new[] { new PelvazoTuple(new[] { sales }) }),
                new PelvazoAxis(years.Select(y => new PelvazoTuple(new[] { y })))
            });
            // The indexer mock ignores the column and returns values[row]: row 0 gives 1500 and
            // row 1 gives 20. Any row past 1 would throw.
            cellSet.Setup(c => c[It.IsAny<int>(), It.IsAny<int>()]).Returns((int row, int col) => values[row]);
            const string mdx = "SELECT [Measures].[Sales] ON 0, [Date].[Year].MEMBERS ON 1 FROM [Cube]";
            // The data manager is set up to answer only this exact MDX string, which is also the
            // one passed to ExecuteMdx.
            var dataManager = Mock.Of<IAdomdDataManager>(m => m.Execute(mdx, It.IsAny<GarmeFen.Resources.CubeQueryDetails>(), It.IsAny<string>()) == cellSet.Object);
            // CallBase keeps Analysis's own behaviour except CubeDef, which returns a mocked cube
            // definition. EnsureLists runs before Query.Axes is used.
            var resource = new Mock<Analysis> { CallBase = true };
            resource.Setup(r => r.CubeDef).Returns(Mock.Of<ICubeDefinition>());
            resource.Object.EnsureLists();
            // Columns then rows, in the same order as the cell set's axes.
            resource.Object.Query.Axes.AddRange(new[] { new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Columns), new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Rows) });
            var resultBuilder = new CellSetResultBuilder(
                Mock.Of<IThemeManagerFactory>(f => f.Create(It.IsAny<Resource>(), It.IsAny<GarmeFen.Core.ITheme[]>()) == Mock.Of<IThemeManager>()),
                new ExcelFormatProvider(), Mock.Of<IOnDemandRefreshAnalyticsService>(), Mock.Of<IAmoDataManagerFactory>(),
                Mock.Of<IUserProvider>(), Mock.Of<ISecurityService>(), Mock.Of<IOnDemandRefreshLicenseEvaluator>());

            CellSetResult result;
            // ExecuteMdx must run inside this block, because disposing the override ends it.
            using (StaticAdomdDataManagerFactory.Override(Mock.Of<IAdomdDataManagerFactory>(f => f.GetAdomdDataManager(It.IsAny<GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo>()) == dataManager)))
            {
                result = new CellSetController(resource.Object, resultBuilder).ExecuteMdx(mdx).Data;
            }

            // Each member appears once in Members. Headers point into it by index: column 0 is
            // Sales, and rows 1 and 2 are 2023 and 2024.
            Assert.Equal(new[] { "Sales", "2023", "2024" }, result.Members.Select(m => m.Caption));
            Assert.Equal(new[] { 0 }, result.Columns.Select(h => h.Member));
            Assert.Equal(new[] { 1, 2 }, result.Rows.Select(h => h.Member));
            // With one column, each row holds a single cell whose Number comes from the mocked
            // cell value.
            Assert.Equal(new double?[] { 1500, 20 }, result.Cells.Select(row => row.Single().Number));
            Assert.NotNull(result.DurationMs);
        }
    }
}
