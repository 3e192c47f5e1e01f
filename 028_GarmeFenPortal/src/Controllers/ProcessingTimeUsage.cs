using System;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The processing-time licence as the client shows it (written from ModelLimitsApiController.GetProcessingTimeUsage):
    /// milliseconds consumed, the grace period in whole days and its start (null: not started), and the licensed
    /// milliseconds (null: unlimited).
    /// </summary>
    [UsedInTypeScript]
    public record ProcessingTimeUsage(
        long ConsumedMilliseconds,
        int GracePeriodDays,
        long? LicenseLimitMilliseconds,
        DateTime? GracePeriodStart);
}
