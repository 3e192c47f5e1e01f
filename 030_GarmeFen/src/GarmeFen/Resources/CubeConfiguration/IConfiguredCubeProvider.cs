/*
 * Lists the configured cubes for one database, named by string, as resource references rather than
 * loaded cubes.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.CubeConfiguration
{
    public interface IConfiguredCubeProvider
    {
        IEnumerable<ResourceReference<ConfiguredCube>> GetConfiguredCubesForDatabase(string databaseName);
    }
}
