/*
 * Data-limits payload with licensed warehouse size, per-model limits, days left, processing time
 * and recovery date.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers;

[UsedInTypeScript]
public record DataLimitsViewModel(
    double? TotalLicensedLimitMb,
    IReadOnlyCollection<ModelLimitModel> ModelLimits,
    int? DaysLeft,
    double? TotalProcessingTimeMilliseconds,
    DateTime? ModelProcessRecoveryDate
);
