/*
 * Holds one pipeline's earliest created times, its single latest created time, and optional
 * full-load and revision-start times.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.IncrementalLoad;

public record WarehouseCreatedTimestamps(
    IReadOnlyList<DateTime> EarliestCreatedTimes,
    DateTime LatestCreatedTime,
    DateTime? MostRecentFullLoad,
    DateTime? MostRecentRevisionStart
);
