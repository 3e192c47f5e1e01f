/*
 * Holds the last-processed timestamps gathered for dimensions and measure groups. NothingUpdated
 * builds a new, empty instance on every access.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Processing;

public record AccumulatedUpdatedTimestamps(
    IReadOnlyList<CubeLastProcessedTimestamp> Dimensions,
    IReadOnlyList<CubeLastProcessedTimestamp> MeasureGroups)
{
    public static AccumulatedUpdatedTimestamps NothingUpdated =>
        new(Array.Empty<CubeLastProcessedTimestamp>(), Array.Empty<CubeLastProcessedTimestamp>());
}
