/*
 * Runs PelvazoNamedSetEvaluator.GetTop against mocked cube definitions and a mocked ADOMD data
 * manager, and checks the text it returns and the MDX it sends. Both mocks are installed through
 * static Override scopes. The mocked cell set holds three members on one axis, so a limit of two
 * must cut the list and mark the rest. The MDX is captured from the Execute call so the test can
 * check that the filter reaches the query and that it selects from the cube named in the
 * connection.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Sets;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A rich-text named-set token: the set's first members under the resource's filters, cut at the cell limit. The
    // cube is a stand-in that answers the MDX with three members.
    public class NamedSetTokenTests
    {
        [Fact]
        public void TheTokenShowsTheSetsTopMembersUnderTheFiltersAndMarksThatMoreFollow()
        {
            var cubeDefinitions = new Mock<ICubeDefinitionFactory>();
            // DefaultValue.Empty makes unset members that return arrays or enumerables give empty
            // ones rather than null. The relationships dictionary is set explicitly, so the
            // evaluator sees no measure group links.
            var cube = new Mock<ICubeDefinition> { DefaultValue = DefaultValue.Empty };
            cube.Setup(c => c.GetMeasureGroupRelationships()).Returns(new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<string>>());
            cubeDefinitions.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(cube.Object);
            string mdx = null;
            var cellSet = new Mock<IPelvazoCellSet>();
            cellSet.SetupGet(c => c.Axes).Returns([new PelvazoAxis(new[] { "North", "South", "West" }.Select(Tuple))]);
            var data = new Mock<IAdomdDataManager>();
            // The literal null matches only calls whose second argument is null. The callback
            // stores each MDX text passed to Execute in mdx for the asserts below.
            data.Setup(d => d.Execute(It.IsAny<string>(), null, It.IsAny<string>()))
                .Callback((string text, CubeQueryDetails _, string _) => mdx = text)
                .Returns(cellSet.Object);
            var adomd = new Mock<IAdomdDataManagerFactory>();
            adomd.Setup(f => f.GetAdomdDataManager(It.IsAny<ICubeConnectionInfo>())).Returns(data.Object);
            ResourceTypeInfoManagerTests.Install();
            var namedSet = new Pelvazo.Query.QueryParts.PelvazoNamedSet
            {
                Connection = new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" },
                SetList = new SetList(new Member("[Region].[Region].Members", "[Region].[Region]").ToSet()),
            };
            var filter = new SetList(new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet());

            string text;
            // The mocks are in force only inside these using blocks, around the GetTop call.
            using (CubeDefinitionFactory.Override(cubeDefinitions.Object))
            using (StaticAdomdDataManagerFactory.Override(adomd.Object))
                text = PelvazoNamedSetEvaluator.GetTop(namedSet, [filter], 2);

            // Three members with a limit of 2: North and South are kept, and ", ..." shows that
            // the set had more.
            Assert.Equal("North, South, ...", text);
            Assert.Contains("[Date].[Year].&[2024]", mdx);
            Assert.Matches(@"FROM\s*\[Sales\]", mdx);
        }

        private static PelvazoTuple Tuple(string caption) => new([new PelvazoMember { Caption = caption }]);
    }
}
