using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.Connections
{
    public static class CubeConnectionInfoCubeDefExtensions
    {
        /// <summary>The connection's cube definition (CubeDefinitionFactory's), in the call form 030's drill targets,
        /// publication rules and reports use: <c>connection.GetCubeDef()</c>.</summary>
        public static ICubeDefinition GetCubeDef(this ICubeConnectionInfo connection) => CubeDefinitionFactory.GetCubeDef(connection);
    }
}
