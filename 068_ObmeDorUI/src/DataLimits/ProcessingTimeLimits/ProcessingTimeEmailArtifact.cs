/*
 * Holds the last breach notification time; a null time means no breach.
 */
using System;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits;

public record ProcessingTimeEmailArtifact(DateTime? LastNotification)
{
    public bool IsInBreach => LastNotification.HasValue;
    /// <summary>
    /// Null timestamp, so IsInBreach is false.
    /// </summary>
    public static ProcessingTimeEmailArtifact NotInBreach => new((DateTime?)null);
}
