/*
 * Holds the analytics settings for one column. CreateDefault gives the baseline: regular
 * reporting, shown as an attribute, enabled and ordered by key. It has no extra key columns and no
 * captions. The name column, order-by attribute and property-of references are null.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics;

public record AttributeAnalyticsOverrides(
    string ColumnName,
    ReportingType ReportingType,
    AttributeDisplayType AttributeDisplayType,
    bool Enabled,
    IReadOnlyList<string> AdditionalKeyColumns,
    IReadOnlyDictionary<int, string> CaptionColumns,
    string NameColumn,
    OrderBy OrderBy,
    ILocalColumnReference OrderByAttribute,
    ILocalColumnReference PropertyOf)
{
    /// <summary>
    /// Each call creates a new caption dictionary, so defaults for different columns never share
    /// one.
    /// </summary>
    public static AttributeAnalyticsOverrides CreateDefault(string columnName)
    {
        return new AttributeAnalyticsOverrides(
            columnName,
            ReportingType.Regular,
            AttributeDisplayType.Attribute,
            true,
            Array.Empty<string>(),
            new Dictionary<int, string>(),
            null,
            OrderBy.Key,
            null,
            null);
    }
}
