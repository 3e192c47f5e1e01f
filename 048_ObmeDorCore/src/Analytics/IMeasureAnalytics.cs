/*
 * Per-measure settings (name, aggregation, enabled, format string and hidden flag), which can be
 * copied from another measure or from overrides, or cloned.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// Aggregation kinds; a cube server's capabilities can list some of them as unsupported.
/// </summary>
[LocalizableEnum(typeof(MeasureAggregationTypeText))]
[JavaScriptEnum("ObmeDor.UI.Pipeline.Analytics")]
public enum MeasureAggregationType
{
  Sum,
  Min,
  Max,
  Average,
  DistinctCount,
  LastNonEmpty,
  LastChild
}

public interface IMeasureAnalytics
{
  string Name { get; set; }
  MeasureAggregationType AggregationType { get; set; }
  bool Enabled { get; set; }
  string FormatString { get; set; }
  bool IsHidden { get; set; }
  void CopyFrom(IMeasureAnalytics other);
  void CopyFrom(MeasureAnalyticsOverrides other);
  IMeasureAnalytics Clone();
}
