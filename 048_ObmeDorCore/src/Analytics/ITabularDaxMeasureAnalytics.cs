/*
 * A DAX measure given by an expression, with a fixed id and an editable name, format string and
 * enabled flag.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

public interface ITabularDaxMeasureAnalytics
{
  DaxMeasureId Id { get; }
  bool Enabled { get; set; }
  DisplayName MeasureName { get; set; }
  string Expression { get; set; }
  string FormatString { get; set; }
}
