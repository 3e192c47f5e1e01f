using GarmeFen.Core.Resources.DataSources;
using Moq;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // The dimension tree's member lookup: a member the cube does not hold is looked up as a stored calculated member
    // only when its name is a resource id.
    public class PelvazoResourcesDimensionTreeDataManagerTests
    {
        [Fact]
        public void A_member_name_the_cube_cannot_resolve_gives_no_member()
        {
            var cubeDefinitions = new Mock<ICubeDefinitionFactory>();
            cubeDefinitions.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(new Mock<ICubeDefinition>().Object);
            var dataManager = new PelvazoResourcesDimensionTreeDataManager(new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" });

            using (CubeDefinitionFactory.Override(cubeDefinitions.Object))
                Assert.Null(dataManager.GetMember("[Product].[Product].&[999]"));
        }
    }
}
