/*
 * Fills results into the given Pelvazo cell set; the call returns nothing, so the cell set passed
 * in carries the outcome.
 */
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.CubeModel
{
    public interface IQueryMemberPopulator
    {
        void PopulateResults(IPelvazoCellSet pelvazoCellSet);
    }
}
