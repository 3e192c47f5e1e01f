/*
 * Builds a new slice group from an old one, a dimensionality and a query result.
 */
using Pelvazo.Query;

namespace GarmeFen.Resources.Slicers
{
  public interface ISliceGroupFactory
  {
    SliceGroup CreateNewSliceGroup(SliceGroup oldSliceGroup, Dimensionality dimensionality,
      SliceGroupQueryResult queryResult);
  }
}
