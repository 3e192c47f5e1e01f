/*
 * Dimension analytics settings: an enabled flag, lite mode, a regular or date type, and a mutable
 * list of hierarchies.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics;

public enum AnalyticsDimensionType
{
  Regular,
  Date
}

public interface IDimensionAnalytics
{
  bool Enabled { get; set; }
  bool LiteMode { get; set; }
  AnalyticsDimensionType DimensionType { get; set; }
  List<IHierarchyAnalytics> Hierarchies { get; }
}
