/*
 * Produces one MDX string for a read-only list of OLAP resources on a given cube connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query
{
    /// <summary>
    /// Generates MDX from OlapResources
    /// </summary>
    public interface IMdxScriptGenerator
    {
        string GetMdx(ICubeConnectionInfo connectionInfo, IReadOnlyList<OlapResource> olapResources);
    }
}
