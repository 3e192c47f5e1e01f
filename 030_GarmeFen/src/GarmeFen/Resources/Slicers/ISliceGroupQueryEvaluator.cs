/*
 * Runs slice group queries against the preceding groups' filters, either with extra sets or with
 * search text. applyFilters defaults to true.
 */
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
  public interface ISliceGroupQueryEvaluator
  {
    SliceGroupQueryResult EvaluateGroupQuery(Dimensionality dimensionality,
      IEnumerable<ISet> extraSets, SetList precedingSliceGroupFilters, bool applyFilters = true);

    SliceGroupQueryResult EvaluateSearchQuery(Dimensionality dimensionality,
      SetList precedingSliceGroupFilters, string searchText, bool applyFilters = true);
  }
}
