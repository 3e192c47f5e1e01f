using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Themes;
using Pelvazo.Query.ModelLinking;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Xunit;

namespace GarmeFen.Presentation.Tests
{
    // The viewer's wire result: a cell set laid out as members, headers by member index and cells; members ship as indices
    // into the result's hierarchies, their unique names without the
    // hierarchy prefix (CellSetResultBuilder, called by the portal's cell set endpoints).
    public class CellSetResultBuilderTests
    {
        // Resources look their type info up on construction (as ChartCommandTests sets it up).
        public CellSetResultBuilderTests()
        {
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
            ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
        }

        [Fact]
        public void An_expanded_slicers_members_ship_by_hierarchy_index_without_the_hierarchy_prefix()
        {
            var cubeDef = Mock.Of<ICubeDefinition>(c => c.GetHierarchy("[Date].[Year]") ==
                new PelvazoHierarchy { UniqueName = "[Date].[Year]", Caption = "Year", LevelCount = 2 });
            var resource = new Mock<Analysis> { CallBase = true };
            resource.Setup(r => r.CubeDef).Returns(cubeDef);
            var builder = new CellSetResultBuilder(null, null, null, null, null, null, null);

            var result = builder.ExpandResult(resource.Object, "[Date].[Year]", new[]
            {
                new PelvazoTuple(new PelvazoMember("[Date].[Year].&[2020]", "[Date].[Year]") { Caption = "2020", LNum = 1 })
            });

            Assert.Equal(new CellSetHierarchy("[Date].[Year]", "Year", 2), result.Hierarchies.Single());
            Assert.Equal(new CellSetMemberInfo(0, "&[2020]", "2020", 1), result.Members.Single());
        }

        [Fact]
        public void A_cell_set_is_laid_out_for_the_viewer_with_its_members_headers_and_cells()
        {
            var sales = new PelvazoMember("[Measures].[Sales]", "[Measures]") { Caption = "Sales" };
            var years = new[] { "2023", "2024" }.Select(y => new PelvazoMember("[Date].[Year].&[" + y + "]", "[Date].[Year]") { Caption = y }).ToArray();
            var values = new[] { new PelvazoCell(1500.0, "1,500"), new PelvazoCell(20.0, "20") };
            var cellSet = new Mock<IPelvazoCellSet>();
            cellSet.Setup(c => c.Axes).Returns(new List<PelvazoAxis>
            {
                new PelvazoAxis(new[] { new PelvazoTuple(new[] { sales }) }),
                new PelvazoAxis(years.Select(y => new PelvazoTuple(new[] { y })))
            });
            cellSet.Setup(c => c[It.IsAny<int>(), It.IsAny<int>()]).Returns((int col, int row) => values[col]);
            var resource = new Mock<Analysis> { CallBase = true };
            resource.Setup(r => r.CubeDef).Returns(Mock.Of<ICubeDefinition>());
            resource.Object.EnsureLists();
            resource.Object.Query.Axes.AddRange(new[] { new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Columns), new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Rows) });
            var snapshot = new CellSetSnapshotBuilder(resource.Object, page => new CellSetSnapshot(resource.Object, page))
                .Build(cellSet.Object, null, new[] { new IPelvazoLevel[0], new IPelvazoLevel[0] }, false);
            var builder = new CellSetResultBuilder(
                Mock.Of<IThemeManagerFactory>(f => f.Create(It.IsAny<Resource>(), It.IsAny<GarmeFen.Core.ITheme[]>()) == Mock.Of<IThemeManager>()),
                new ExcelFormatProvider(), Mock.Of<IOnDemandRefreshAnalyticsService>(), Mock.Of<IAmoDataManagerFactory>(),
                Mock.Of<IUserProvider>(), Mock.Of<ISecurityService>(), Mock.Of<IOnDemandRefreshLicenseEvaluator>());

            var result = builder.Build(snapshot, new CellSetResultOptions { NumberFormatting = NumberFormatSyntax.Excel }, "r1");

            Assert.Equal("r1", result.RequestId);
            Assert.False(result.HasOnDemandRefreshSupport);
            Assert.Equal(new[] { "Sales", "2023", "2024" }, result.Members.Select(m => m.Caption));
            Assert.Equal(new[] { 1, 2 }, result.Rows.Select(h => h.Member));
            Assert.Equal(new double?[] { 1500, 20 }, result.Cells.Select(row => row.Single().Number));
            Assert.Equal(new[] { "Unknown" }, result.Hierarchies.Select(h => h.Caption).Distinct());
        }
    }
}
