/*
 * Checks VirtualCubeProvider, which merges a database's native cubes with its configured cubes. A
 * match query asks the native provider first. It then adds the database's configured cubes whose
 * connection names the requested cube.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Connections;
using GarmeFen.Resources.CubeConfiguration;
using Moq;
using Pelvazo.Olap;
using Pelvazo.Query.Connections;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // CubeProviderFactory's provider when configured cubes are wanted too (ResourceConnectionManager asks it).
    public class CubeProviderTests
    {
        public CubeProviderTests() => ResourceTypeInfoManagerTests.Install();

        /// <summary>
        /// Every configuration sits on database "Db" with a null server connection; only the cube
        /// name varies.
        /// </summary>
        private static ResourceReference<ConfiguredCube> Configured(string cubeName) =>
            new ResourceReference<ConfiguredCube>(
                new ConfiguredCube { Connection = new CubeConnectionInfo(ServerConnectionInfo.Null, "Db", cubeName) });

        [Fact]
        public void A_native_cube_matches_with_the_configurations_built_on_it_only()
        {
            var native = new Mock<ICubeProvider>();
            var nativeSales = Mock.Of<ICubeItem>();
            native.Setup(p => p.GetMatchingCubes("Sales")).Returns(new[] { nativeSales });
            var configured = new Mock<IConfiguredCubeProvider>();
            configured.Setup(p => p.GetConfiguredCubesForDatabase("Db")).Returns(new[] { Configured("Sales"), Configured("Budget") });

            // For "Sales", the native cube comes first, followed by the configuration built on
            // Sales; the Budget configuration is left out.
            var cubes = new VirtualCubeProvider("Db", native.Object, configured.Object).GetMatchingCubes("Sales").ToList();

            Assert.Equal(2, cubes.Count);
            Assert.Same(nativeSales, cubes[0]);
            Assert.Equal("Sales", Assert.IsType<ConfiguredCubeItem>(cubes[1]).NativeCubeName);
        }
    }
}
