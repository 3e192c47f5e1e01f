/*
 * Describes the analytics overrides for a table: an optional dimension type, optional enable
 * flags, and lists of hierarchy, attribute and measure overrides.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Analytics
{

    public interface IAnalyticsOverrides
    {
        /// <summary>
        /// These three values are nullable, so each can be left unset.
        /// </summary>
        AnalyticsDimensionType? DimensionType { get; }
        bool? DimensionEnabled { get; }
        bool? MeasureGroupEnabled { get; }
        IReadOnlyList<IHierarchyAnalyticsOverrides> DimensionHierarchies { get; }
        IReadOnlyList<IAttributeAnalyticsOverrides> Attributes { get; }
        IReadOnlyList<IMeasureAnalyticsOverrides> Measures { get; }

    }
    
}
