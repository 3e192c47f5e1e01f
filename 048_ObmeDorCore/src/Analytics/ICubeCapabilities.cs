/*
 * Describes what a cube server supports. It extends composite-key support with flags for multiple
 * distinct counts, offline processing and backup, plus a list of unsupported aggregation types.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

public interface ICubeCapabilities : ICubeCompositeKeyCapabilities
{
  bool SupportsMultipleDistinctCountMeasures { get; }
  bool SupportsOfflineProcess { get; }
  bool SupportsCubeBackup { get; }
  IEnumerable<MeasureAggregationType> UnsupportedMeasureAggregationTypes { get; }
}
