/*
 * One drill step. Apply returns nothing, so its effect reaches the caller through the analysis
 * query it is given.
 */
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.CellSets.Drilling
{
    public interface IDrillAction
    {
        void Apply(AnalysisQuery query);
    }
}
