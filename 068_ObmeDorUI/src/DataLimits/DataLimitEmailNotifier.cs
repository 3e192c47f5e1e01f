/*
 * Every 30 minutes, and only while the email data-limit switch is on, checks whether warehouse
 * storage is over its limit and emails about the breach. The stored email record decides what gets
 * sent: a blocked email once the breaching-days limit is passed, otherwise spaced warnings. After
 * each send, the record is rewritten through the settings store so that later runs do not repeat
 * it. When storage drops back under the limit, the record is reset, so a later breach starts again
 * with a first warning.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Context;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace ObmeDor.UI.DataLimits;

[SingleInstance(As = [typeof(IRepeatedTask)])]
public class DataLimitEmailNotifier : IRepeatedTask
{
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
    private readonly IDataLimitEmailDistributor dataLimitEmailDistributor;
    private readonly DataLimitEmailArtifactSetting dataLimitEmailArtifactSetting;
    private readonly ISystemSettingsStore settingsStore;
    private readonly ILogger logger;

    public DataLimitEmailNotifier(IAllModelsLimitInfoManager allModelsLimitInfoManager, IDataLimitEmailDistributor dataLimitEmailDistributor, DataLimitEmailArtifactSetting dataLimitEmailArtifactSetting, ISystemSettingsStore settingsStore, ILogger logger)
    {
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        this.dataLimitEmailDistributor = dataLimitEmailDistributor;
        this.dataLimitEmailArtifactSetting = dataLimitEmailArtifactSetting;
        this.settingsStore = settingsStore;
        this.logger = logger;
    }


    /// <summary>
    /// All the work is synchronous, and the task returned is already complete. The cancellation
    /// token is not consulted.
    /// </summary>
    public Task Run(CancellationToken cancellationToken)
    {
        if (ModellerSwitch.EmailDataLimitNotifications.Enabled)
        {
            InnerRun();
        }

        return Task.CompletedTask;
    }

    private void InnerRun()
    {
        var emailArtifact = dataLimitEmailArtifactSetting.Value;
        var storageLimitExceeded = allModelsLimitInfoManager.StorageLimitExceeded();
        // The pushed log properties stay in place until the end of this method, so every log line
        // in the run carries the breach flag and the record.
        using var _ = EnrichLogger(storageLimitExceeded, emailArtifact);

        // Once BlockedEmailSent is true, nothing more is sent for the rest of that breach, not
        // even warnings.
        if (storageLimitExceeded && emailArtifact.BlockedEmailSent is false)
        {
            HandleNotifyingStorageLimitExceeded(emailArtifact);
        }
        else if (storageLimitExceeded is false && emailArtifact.IsInBreach)
        {
            // Storage is back within limits, but the record still shows a sent email. Resetting it
            // lets the next breach send a first warning. If no email was sent, nothing is written.
            logger.Debug("Data limit breach has been reset");
            settingsStore.ChangeSettings((ISettingWriter writer) =>
            {
                writer.Set(dataLimitEmailArtifactSetting, DataLimitEmailArtifact.NotInBreach);
            });
        }
    }

    private void HandleNotifyingStorageLimitExceeded(DataLimitEmailArtifact artifact)
    {
        var daysInBreach = allModelsLimitInfoManager.BreachingDaysCount;
        var daysLimit = allModelsLimitInfoManager.BreachingDaysLimit;

        // The blocked check comes before the warning check, so a breach past the day limit gets
        // the blocked email instead of another warning. The copy keeps LastWarningDaysBreached
        // unchanged.
        if (allModelsLimitInfoManager.BreachingDaysLimitExceeded())
        {
            logger.Information("Blocked email sent after {BreachingCount} days on a {BreachingLimit} limit", daysInBreach, daysLimit);
            dataLimitEmailDistributor.SendBlockedEmail();
            settingsStore.ChangeSettings((ISettingWriter writer) =>
            {
                writer.Set(dataLimitEmailArtifactSetting, artifact with { BlockedEmailSent = true });
            });
        }
        else if (ShouldSendWarningEmail(daysInBreach, daysLimit, artifact.LastWarningDaysBreached))
        {
            logger.Information("Warning email sent after {BreachingCount} days on a {BreachingLimit} limit", daysInBreach, daysLimit);
            dataLimitEmailDistributor.SendWarningEmail(daysInBreach, daysLimit);
            settingsStore.ChangeSettings((ISettingWriter writer) =>
            {
                // Remembering the day count of the last warning is what spaces out later warnings
                // in ShouldSendWarningEmail.
                writer.Set(dataLimitEmailArtifactSetting, artifact with { LastWarningDaysBreached = daysInBreach });
            });
        }
        else
        {
            logger.Debug("No email sent after {BreachingCount} days on a {BreachingLimit} limit", daysInBreach, daysLimit);
        }
    }

    /// <summary>
    /// Example: with a 14-day limit and the last warning at day 5, day 9 leaves 5 days, so warnings
    /// are weekly and none is sent until day 12. At day 11, only 3 days remain, so warnings become
    /// daily and one is sent.
    /// </summary>
    private static bool ShouldSendWarningEmail(int daysInBreach, int daysLimit, int? lastSent)
    {
        if (lastSent == null)
        {
            return true; // Never sent
        }

        // More than 3 days left before the limit means weekly warnings. Three days or fewer means
        // daily ones.
        var frequency = daysLimit - daysInBreach > 3 ? 7 /* Weekly */ : 1 /* Daily */;

        // If the day count is ever below the stored value, the difference is negative and no
        // warning is sent.
        return daysInBreach - lastSent >= frequency;
    }

    /// <summary>
    /// The day count changes far less often than this interval, so most runs send nothing. The
    /// stored record is what stops a repeat email within the same day.
    /// </summary>
    public TimeSpan Interval => TimeSpan.FromMinutes(30);

    /// <summary>
    /// The caller must dispose the returned handle to remove these properties from the log context.
    /// </summary>
    private static IDisposable EnrichLogger(bool storageLimitExceeded, DataLimitEmailArtifact dataLimitEmailArtifact)
    {
        return LogContext.Push(
            new Serilog.Core.Enrichers.PropertyEnricher("StorageLimitExceeded", storageLimitExceeded),
            new Serilog.Core.Enrichers.PropertyEnricher("LastWarningDaysEmailSent", dataLimitEmailArtifact.LastWarningDaysBreached),
            new Serilog.Core.Enrichers.PropertyEnricher("BlockedEmailSentPreviouslySent", dataLimitEmailArtifact.BlockedEmailSent)
        );
    }
}
