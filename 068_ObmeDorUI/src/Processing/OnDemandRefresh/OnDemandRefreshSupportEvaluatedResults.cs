/*
 * Pairs an integer version with read-only lists of pipeline on-demand refresh support, keyed by
 * measure group.
 */
using System.Collections.Generic;

using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

internal record OnDemandRefreshSupportEvaluatedResults(int Version, IReadOnlyDictionary<MeasureGroup, IReadOnlyList<PipelineOnDemandRefreshSupport>> Support);
