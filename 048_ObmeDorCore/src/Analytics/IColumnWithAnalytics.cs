/*
 * A column that also carries its attribute and measure analytics through get-only properties.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics;

public interface IColumnWithAnalytics : IColumn
{
  IAttributeAnalytics AttributeAnalytics { get; }
  IMeasureAnalytics MeasureAnalytics { get; }
}
