/*
 * Immutable per-model snapshot of warehouse storage: consumed, current and requested limits,
 * reclaimable space, and whether a limit change may be requested.
 */
using System;
using GarmeFen.Core;

namespace ObmeDor.UI.DataLimits;

public record ModelDataLimitInfo(
    Guid ModelResourceId,
    Guid ModelId,
    string Name,
    string FolderPath,
    string DatabaseName,
    SizeInMegabytes ConsumedMb,
    SizeInMegabytes CurrentLimitMb,
    SizeInMegabytes RequestedLimitMb,
    SizeInMegabytes ReclaimableMb,
    bool CanRequestLimitChange
);
