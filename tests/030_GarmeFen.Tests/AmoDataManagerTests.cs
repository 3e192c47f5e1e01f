using GarmeFen.Core.Resources.DataSources;
using Moq;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A template placeholder's dimension type check against the cube's hierarchies.
    public class AmoDataManagerTests
    {
        [Fact]
        public void A_hierarchy_the_cube_definition_does_not_know_is_not_valid_for_a_dimension_type()
        {
            var cubeDefinitions = new Mock<ICubeDefinitionFactory>();
            cubeDefinitions.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(new Mock<ICubeDefinition>().Object);
            var manager = new AmoDataManager(new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" },
                new Mock<IAmoConnectionFactory>().Object, new Mock<IAnnotationInfoFactory>().Object);

            using (CubeDefinitionFactory.Override(cubeDefinitions.Object))
                Assert.False(manager.ValidateHierarchyForDimensionType("[Product].[Gone]", "Products"));
        }
    }
}
