/*
 * Generates sub-cube MDX text from external SetList filters for a cube connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query
{
    public interface ISubCubeMdxGenerator
    {
        string GetSubCubeMdx(IEnumerable<SetList> externalFilters, ICubeConnectionInfo cubeConnectionInfo);
    }
}
