/*
 * Tests AmoDataManager in two ways. One test swaps the cube definition factory for a mock to check
 * a hierarchy lookup. The other connects an ASServer without a real connection string, adds a
 * database, cube, measure group and perspective to its AMO object model, and has the connection
 * factory hand that server back to the manager.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Moq;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Amo;
using Pelvazo.Pooling;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A template placeholder's dimension type check against the cube's hierarchies, and a measure group's id
    // looked up on the cube server (an in-memory AMO server: no connection string, so nothing is reached).
    public class AmoDataManagerTests
    {
        [Fact]
        public void A_hierarchy_the_cube_definition_does_not_know_is_not_valid_for_a_dimension_type()
        {
            var cubeDefinitions = new Mock<ICubeDefinitionFactory>();
            // A loose mock's GetHierarchy returns null for any name, so [Product].[Gone] is
            // unknown to it.
            cubeDefinitions.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(new Mock<ICubeDefinition>().Object);
            var manager = new AmoDataManager(new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" },
                new Mock<IAmoConnectionFactory>().Object, new Mock<IAnnotationInfoFactory>().Object);

            // The override lasts only for the single assertion inside the using statement.
            using (CubeDefinitionFactory.Override(cubeDefinitions.Object))
                Assert.False(manager.ValidateHierarchyForDimensionType("[Product].[Gone]", "Products"));
        }

        [Fact]
        public void A_measure_group_id_is_found_through_a_connection_that_names_a_perspective()
        {
            var connection = new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales View" };
            var server = new ASServer(connection, false, new Mock<IAnalysisServicesAccessTokenPopulator>().Object);
            // The static connection string builder is swapped for a mock around Connect and reset
            // in finally even if Connect throws.
            StaticASConnectionStringBuilder.Override(new Mock<IASConnectionStringBuilder>().Object);
            try
            {
                server.Connect();
            }
            finally
            {
                StaticASConnectionStringBuilder.Reset();
            }
            // The database and the cube are both named Sales, while the connection's cube name,
            // Sales View, matches only the perspective added below.
            var cube = server.AmoServer.Databases.Add("Sales").Cubes.Add("Sales");
            // The measure group's name and ID differ, so the assertion can tell which one
            // GetMeasureGroupId returns.
            cube.MeasureGroups.Add("Internet Sales").ID = "Fact Internet Sales";
            cube.Perspectives.Add("Sales View");
            var factory = new Mock<IAmoConnectionFactory>();
            // The pooled context hands out this same server, so the manager sees the objects just
            // added to it.
            factory.Setup(f => f.GetServerContextForUser(connection)).Returns(Mock.Of<IPooledResourceContext<ASServer>>(c => c.Resource == server));
            var manager = new AmoDataManager(connection, factory.Object, new Mock<IAnnotationInfoFactory>().Object);

            Assert.Equal("Fact Internet Sales", manager.GetMeasureGroupId("Internet Sales"));
        }
    }
}
