/*
 * Builds sub-cube MDX for a cube connection: it looks up the cube definition, pairs it with a new
 * empty AnalysisQuery in a DomGenerator, and passes the external filter set lists to that
 * generator.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Olap.Query;
using System.Collections.Generic;

namespace GarmeFen.Resources.Query
{
    public class SubCubeMdxGenerator : ISubCubeMdxGenerator
    {
        public string GetSubCubeMdx(IEnumerable<SetList> externalFilters, ICubeConnectionInfo cubeConnectionInfo)
        {
            var cubeDef = CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo);
            var setList = new AnalysisQuery();
            var domGenerator = new DomGenerator(cubeDef, setList, cubeConnectionInfo);
            return domGenerator.GetSubCubeMdx(externalFilters);
        }
    }
}
