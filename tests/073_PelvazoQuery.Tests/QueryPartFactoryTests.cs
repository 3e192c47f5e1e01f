/*
 * Tests that QueryPartFactory turns nodes dropped from the dimension tree into a SetList. Each
 * node's hierarchy comes from a cube definition that a mocked factory supplies for the given
 * connection.
 */
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Moq;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Xunit;

namespace Pelvazo.Query.Tests
{
    public class QueryPartFactoryTests
    {
        // Nodes dropped from the dimension tree become the query's sets: a level is a set in the
        // hierarchy the cube gives it, a member and a measure dropped with it go into one member set,
        // and a folder adds nothing.
        [Fact]
        public void DroppedNodesBecomeSetsWithTheCubesHierarchies()
        {
            // The mocked factory returns the cube only when called with this exact connection
            // instance.
            var connection = Mock.Of<ICubeConnectionInfo>();
            var cube = new Mock<ICubeDefinition>();
            // The hierarchy names set up here are what the assertions expect as each set's
            // dimensionality, so the two must agree.
            cube.Setup(c => c.GetLevel("[Date].[Calendar].[Year]")).Returns(Mock.Of<IPelvazoLevel>(l => l.HierarchyUniqueName == "[Date].[Calendar]"));
            cube.Setup(c => c.GetMember("[Product].[Category].&[4]")).Returns(Mock.Of<IPelvazoMember>(m => m.Hierarchy == "[Product].[Category]"));
            var factory = Mock.Of<ICubeDefinitionFactory>(f => f.GetCubeDef(connection) == cube.Object);

            SetList sets;
            // Override installs the mocked factory for the duration of the using block, so GetSets
            // has to run inside it to see the mocked cube.
            using (CubeDefinitionFactory.Override(factory))
            {
                // The first constructor argument is left null; the result here depends only on the
                // connection.
                sets = new QueryPartFactory(null, connection).GetSets(new QueryPartDropInfo
                {
                    DimensionTreeNodes = new DimensionTreeNodeSpecifier[]
                    {
                        new LevelNodeSpecifier("[Date].[Calendar].[Year]", 1),
                        new DisplayFolderNodeSpecifier(new DimensionNodeSpecifier("[Measures]"), DisplayFolderType.Measures, "Sales"),
                        new MemberNodeSpecifier("[Product].[Category].&[4]"),
                        new MeasureNodeSpecifier("[Measures].[Sales Amount]")
                    }
                });
            }

            // Four nodes give two sets: the folder adds nothing, and the member and measure share
            // one MemberSet.
            Assert.Equal(2, sets.Sets.Count);
            var level = Assert.IsType<Level>(sets.Sets[0]);
            Assert.Equal(new[] { "[Date].[Calendar]" }, level.Dimensionality);
            var members = Assert.IsType<MemberSet>(sets.Sets[1]).Members;
            Assert.Equal(new[] { "[Product].[Category].&[4]", "[Measures].[Sales Amount]" },
                members.Select(m => ((IHasAUniqueName)m).UniqueName));
            Assert.Equal(new[] { "[Product].[Category]" }, ((Member)members[0]).Dimensionality);
        }
    }
}
