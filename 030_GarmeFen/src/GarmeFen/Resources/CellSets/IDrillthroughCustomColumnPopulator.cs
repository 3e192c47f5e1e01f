/*
 * Adds custom columns to a drill-through cell set, using the modified query and the cube
 * definition, and returns the resulting cell set.
 */
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface IDrillThroughCustomColumnPopulator
    {
        IPelvazoCellSet PopulateCellSetWithCustomColumns(AnalysisQuery modifiedQuery, IPelvazoCellSet cellSet, ICubeDefinition cubeDefinition);
    }
}
