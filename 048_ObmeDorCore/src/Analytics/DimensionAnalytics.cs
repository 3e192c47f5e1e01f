/*
 * Holds the analytics settings of a dimension: enabled and lite-mode flags, a dimension type, and
 * a mutable list of hierarchy settings.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Analytics
{
    public class DimensionAnalytics : IDimensionAnalytics
    {
        public List<IHierarchyAnalytics> Hierarchies { get; } = new();

        public DimensionAnalytics()
        {
        }

        public DimensionAnalytics(bool enabled,
                                  AnalyticsDimensionType dimensionType,
                                  IEnumerable<IHierarchyAnalytics> hierarchies,
                                  bool liteMode)
        {
            Enabled       = enabled;
            DimensionType = dimensionType;
            // Copies the hierarchies into a new list, so later changes to the caller's sequence do
            // not affect this instance.
            Hierarchies   = hierarchies.ToList();
            LiteMode      = liteMode;
        }

        public bool Enabled { get; set; }
        public bool LiteMode { get; set; }

        public AnalyticsDimensionType DimensionType { get; set; }
    }
}
