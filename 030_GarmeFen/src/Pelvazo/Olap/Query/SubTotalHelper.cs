/*
 * Helpers deciding whether an axis includes summaries for a hierarchy from where [Measures] sits,
 * and whether the axis suppresses its subtotals.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
  internal static class SubTotalHelper
  {
    public static bool ShouldIncludeSummaryBasedOnMeasuresPositionInAxis(this Axis axis, string hierarchy)
    {
      // With no [Measures] on the axis, summaries are always included.
      if (!axis.Dimensionality.Contains("[Measures]"))
      {
        return true;
      }

      // Also reached when [Measures] is last but is itself the hierarchy checked.
      if (axis.Dimensionality.Last() != "[Measures]" || hierarchy == "[Measures]")
      {
        return axis.Dimensionality.Before(hierarchy).Contains("[Measures]");
      }

      return true;
    }

    public static bool IsSuppressedHierarchy(string hierarchy, Axis axis)
    {
      return axis.SubtotalSuppressHierarchies.Select(h => h.UniqueName).Contains(hierarchy);
    }
  }
}
