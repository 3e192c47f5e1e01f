/*
 * Record of the data-limit emails already sent. Any sent email means the breach is treated as
 * ongoing.
 */
namespace ObmeDor.UI.DataLimits;

public record DataLimitEmailArtifact(
    int? LastWarningDaysBreached,
    bool BlockedEmailSent
)
{
    public bool IsInBreach => BlockedEmailSent || LastWarningDaysBreached != null;

    public static DataLimitEmailArtifact NotInBreach => new(null, false);
}
