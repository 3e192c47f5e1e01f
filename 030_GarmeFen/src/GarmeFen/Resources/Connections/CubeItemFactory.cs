/*
 * Turns cube connection details into an ICubeItem, with one shared instance registered for
 * ICubeItemFactory. Connection info that carries a cube configuration yields a ConfiguredCubeItem.
 * Anything else, including a plain ConnectionKey, yields a NativeCubeItem built from the cube name
 * and caption.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeConfiguration;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
    /// <summary>
    ///     Creates an ICubeItem
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICubeItemFactory) })]
    public class CubeItemFactory : ICubeItemFactory
    {
        /// <summary>
        ///     Creates the cube item.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <returns>ICubeItem.</returns>
        public ICubeItem CreateCubeItem(ICubeConnectionInfo connectionInfo)
        {
            // Connection info that lacks the configuration interface, or has a null configuration,
            // falls back to the NullConfiguredCube sentinel, so the check below needs no separate
            // null test.
            IConfiguredCube cubeConfiguration = (connectionInfo as ICubeConnectionInfoWithConfiguration)?.CubeConfiguration ?? NullConfiguredCube.Instance;

            if (cubeConfiguration != NullConfiguredCube.Instance)
            {
                return new ConfiguredCubeItem(cubeConfiguration);
            }

            return new NativeCubeItem(connectionInfo.CubeName, connectionInfo.CubeCaption);
        }

        /// <summary>
        ///     Creates the cube item.
        /// </summary>
        /// <param name="connectionKey">The connection key.</param>
        /// <returns>ICubeItem.</returns>
        public ICubeItem CreateCubeItem(ConnectionKey connectionKey) => new NativeCubeItem(connectionKey.CubeName, connectionKey.CubeCaption);
    }
}
