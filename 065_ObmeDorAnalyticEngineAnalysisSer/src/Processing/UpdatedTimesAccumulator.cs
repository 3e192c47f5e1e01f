/*
 * Collects, per dimension ID and measure group ID, the timestamp to record after processing,
 * derived from warehouse load times. Callers call the Update methods for each processed object,
 * then read UpdatedTimestamps. A repeated update for the same ID overwrites the earlier entry. IDs
 * with no warehouse times are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Processing;

internal class UpdatedTimesAccumulator
{
    private WarehouseCreatedTimesLookup _latestWarehouseCreatedTimestamps;
    private readonly Dictionary<string, CubeLastProcessedTimestamp> _dimensionTimes;
    private readonly Dictionary<string, CubeLastProcessedTimestamp> _measureGroupTimes;

    public UpdatedTimesAccumulator(
        WarehouseCreatedTimesLookup latestWarehouseCreatedTimestamps)
    {
        _latestWarehouseCreatedTimestamps = latestWarehouseCreatedTimestamps;
        _dimensionTimes = new();
        _measureGroupTimes = new();
    }

    /// <summary>
    /// Each read copies the current values into arrays, so later updates do not change a snapshot
    /// already taken.
    /// </summary>
    public AccumulatedUpdatedTimestamps UpdatedTimestamps =>
        new(_dimensionTimes.Values.ToArray(), _measureGroupTimes.Values.ToArray());

    public void UpdateDimensionTime(string dimensionId)
    {
        var warehouseTimes = _latestWarehouseCreatedTimestamps.GetDimensionTime(dimensionId);
        if (warehouseTimes is not null)
        {
            _dimensionTimes[dimensionId] = new(dimensionId, DimensionTimestamp(warehouseTimes));
        }
    }

    public void UpdateMeasureGroupTime(string measureGroupId)
    {
        var warehouseTimes = _latestWarehouseCreatedTimestamps.GetMeasureGroupTime(measureGroupId);
        if (warehouseTimes is not null)
        {
            _measureGroupTimes[measureGroupId] = new(measureGroupId, MeasureGroupTimestamp(warehouseTimes));
        }
    }

    private static DateTime DimensionTimestamp(WarehouseCreatedTimestamps warehouseTimestamp)
    {
        // The revision start, when present, is used instead of the created time, and a later full
        // load then overrides either. Example: revision start 10:00 and full load 11:00 give
        // 11:00. With no full load the result is 10:00.
        var latest = warehouseTimestamp.MostRecentRevisionStart ?? warehouseTimestamp.LatestCreatedTime;
        if (!warehouseTimestamp.MostRecentFullLoad.HasValue)
        {
            return latest;
        }
        return new[] { latest, warehouseTimestamp.MostRecentFullLoad.Value }.Max();
    }

    private static DateTime MeasureGroupTimestamp(WarehouseCreatedTimestamps warehouseTimestamp)
    {
        // The rule is the same as for dimensions: the revision start or created time, raised to
        // the full load time when that is later.
        var latest = warehouseTimestamp.MostRecentRevisionStart ?? warehouseTimestamp.LatestCreatedTime;
        if (!warehouseTimestamp.MostRecentFullLoad.HasValue)
        {
            return latest;
        }
        return new[] { latest, warehouseTimestamp.MostRecentFullLoad.Value }.Max();
    }
}
