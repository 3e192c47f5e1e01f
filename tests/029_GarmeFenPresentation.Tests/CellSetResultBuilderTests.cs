using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;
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
    }
}
