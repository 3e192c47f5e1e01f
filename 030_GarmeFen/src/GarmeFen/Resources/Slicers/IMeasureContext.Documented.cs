using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
  /// <summary>
  /// A cube query context that can provide a set of "measure filters" that should be applied to a query.
  /// </summary>
  /// <remarks>
  /// For example, you could have a extra column on an existing DataTable that provides
  /// metadata around what members should be included or excluded when rolling up a particular measure,
  /// (i.e. I might want to exclude All in certain scenarios).
  /// </remarks>
  public interface IMeasureContext
  {
    /// <summary>
    /// Returns the sets to use after measure filters are applied; extraFilters are further filters
    /// taken into account.
    /// </summary>
    IEnumerable<ISet> MeasureFilters(IEnumerable<ISet> setsToBeFiltered, SetList extraFilters);
  }
}
