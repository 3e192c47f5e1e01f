/*
 * Measure group switches plus a count measure whose name is read-only, reset through a method
 * taking the pipeline name.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics;

public interface IMeasureGroupAnalytics
{
  bool Enabled { get; set; }
  bool CountMeasureEnabled { get; set; }

  LocalizableString CountMeasureName { get; }
  void ResetToDefaultCountMeasureName(IPipelineName pipelineName);
}
