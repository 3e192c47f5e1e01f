/*
 * Gets the cube definition for a given cube connection.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query
{
    public interface ICubeDefinitionFactory
    {
        ICubeDefinition GetCubeDef(ICubeConnectionInfo connection);
    }
}
