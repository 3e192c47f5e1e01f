using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IMeasureGroupsProvider
{
  /// <summary>
  /// Model-wide overload. The pipeline list overload lets the caller choose how measures are named.
  /// </summary>
  IReadOnlyList<MeasureGroup> MeasureGroups(IReadOnlyModel model);

  /// <summary>
  /// Generates measure groups from a list of pipelines.
  /// </summary>
  /// <param name="pipelines">The pipelines to generate measure groups from.</param>
  /// <param name="useBareDisplayNamesForMeasures">If true, measures will use bare display names without modifications.
  /// If false, measures may be prefixed or modified to avoid conflicts.</param>
  IReadOnlyList<MeasureGroup> MeasureGroups(
    IReadOnlyList<IPipeline> pipelines,
    bool useBareDisplayNamesForMeasures);
}
