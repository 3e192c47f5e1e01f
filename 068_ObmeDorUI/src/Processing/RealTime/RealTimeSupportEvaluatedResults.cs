/*
 * Holds an evaluation version and each measure group's pipelines' real-time support.
 */
using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.UI.Processing.RealTime;

internal record RealTimeSupportEvaluatedResults(int Version, IReadOnlyDictionary<MeasureGroup, IReadOnlyList<PipelineRealTimeSupport>> Support);
