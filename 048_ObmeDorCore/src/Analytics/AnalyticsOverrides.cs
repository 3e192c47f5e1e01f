/*
 * Immutable analytics settings with nullable dimension and measure-group flags plus lists of
 * per-attribute, per-measure and per-hierarchy overrides. Each With method builds a modified copy
 * through a record with-expression and leaves the original untouched. All three lists must be
 * non-null, since the LINQ calls on them throw on null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Analytics;

public record AnalyticsOverrides(
    AnalyticsDimensionType? DimensionType,
    bool? DimensionEnabled,
    bool? MeasureGroupEnabled,
    IReadOnlyList<AttributeAnalyticsOverrides> Attributes,
    IReadOnlyList<MeasureAnalyticsOverrides> Measures,
    IReadOnlyList<HierarchyAnalyticsOverrides> DimensionHierarchies)
{
    /// <summary>
    /// Appends without removing duplicates, so a hierarchy passed twice appears twice.
    /// </summary>
    public AnalyticsOverrides WithHierarchies(IEnumerable<HierarchyAnalyticsOverrides> hierarchies)
    {
        return this with
        {
            DimensionHierarchies = DimensionHierarchies.Concat(hierarchies).ToList()
        };
    }

    public AnalyticsOverrides WithAttribute(AttributeAnalyticsOverrides attribute)
    {
        return this with
        {
            Attributes = this.Attributes.Where(a => a.ColumnName != attribute.ColumnName)
                .Append(attribute)
                .ToList()
        };
    }

    public AnalyticsOverrides WithMeasure(MeasureAnalyticsOverrides measure)
    {
        // Same replace-by-column-name rule as WithAttribute, applied to measures.
        return this with
        {
            Measures = this.Measures.Where(a => a.ColumnName != measure.ColumnName)
                .Append(measure)
                .ToList()
        };
    }
}
