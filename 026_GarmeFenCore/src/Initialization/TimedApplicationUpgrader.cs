/*
 * Wraps another application upgrader so that each upgrade run is recorded as a timed "Upgrade"
 * activity whose details hold the stored build, marketing and database versions next to the
 * running product's versions. Run opens the timed activity, runs the inner upgrader synchronously
 * inside it, and closes it when the inner run returns or throws. A failure anywhere in that
 * sequence is logged as fatal and passed to the caller's callback as a failed result rather than
 * rethrown. The returned task is always already completed.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace GarmeFen.Core.Initialization;

/// <summary>
/// Acts as both the upgrader contract and a background action taking the completion callback, so it
/// can stand in for the upgrader it wraps.
/// </summary>
public class TimedApplicationUpgrader : IApplicationUpgrader, IBackgroundAction<Action<InitializationInfo>>
{
    private readonly IApplicationUpgrader applicationUpgrader;

    private readonly ITimedActivityLogger timedRecordLogger;

    private readonly ILogDetailsStringBuilder detailsStringBuilder;

    private readonly DatabaseProductVersion databaseProductVersion;

    private readonly MarketingVersion marketingVersion;

    private readonly DatabaseVersion databaseVersion;

    public TimedApplicationUpgrader(
        IApplicationUpgrader applicationUpgrader, 
        ITimedActivityLogger timedRecordLogger,
        ILogDetailsStringBuilder detailsStringBuilder,
        DatabaseProductVersion databaseProductVersion,
        MarketingVersion marketingVersion,
        DatabaseVersion databaseVersion)
    {
        this.applicationUpgrader = applicationUpgrader;
        this.timedRecordLogger = timedRecordLogger;
        this.detailsStringBuilder = detailsStringBuilder;
        this.databaseProductVersion = databaseProductVersion;
        this.marketingVersion = marketingVersion;
        this.databaseVersion = databaseVersion;
    }
        
    /// <summary>
    /// Disposing the activity at the end of the using block ends the timed log, even if the inner
    /// upgrader throws; errors from starting the log itself are caught too.
    /// </summary>
    public Task Run(Action<InitializationInfo> onUpgradeComplete)
    {
        try
        {
            using (LogUpgrade())
            {
                applicationUpgrader.Run(onUpgradeComplete);
            }
        }
        catch (Exception e)
        {
            Log.Fatal(e, "Error upgrading application");
            // Failures go through the same callback as success, so the caller always receives an
            // InitializationInfo.
            onUpgradeComplete.Invoke(InitializationInfo.Failed(e));
        }
        
        return Task.CompletedTask;
    }

    /// <summary>
    /// "From" reads the injected stored version settings, while "To" reads the running build's
    /// ProductInformation.Current.
    /// </summary>
    private ITimedActivity LogUpgrade() => timedRecordLogger.StartLog(
        "Upgrade", 
        detailsStringBuilder.Build(new
        {
            From = new { BuildVersionNumber = databaseProductVersion.Value, MarketingVersion = marketingVersion.Value, DatabaseVersion = databaseVersion.Value },
            To = new { ProductInformation.Current.BuildVersionNumber, ProductInformation.Current.MarketingVersion, ProductInformation.Current.DatabaseVersion }
        }));
}
