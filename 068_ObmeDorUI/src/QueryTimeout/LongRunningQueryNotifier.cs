/*
 * Runs every 30 minutes and sends the long-running-query warning emails on a schedule tied to a
 * grace period. Nothing happens unless query timeouts are restricted and the notify switch is on.
 * Each run first makes sure a timeout start date is stored, then reads the days left. Whether to
 * email depends on the stored email artifact and on how much time has passed since the last send.
 * After sending, the run writes a new artifact through the settings store, which the notifications
 * provider also reads.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace ObmeDor.UI.QueryTimeout
{
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    public class LongRunningQueryNotifier : IRepeatedTask
    {
        private readonly ILongRunningQueryEmailDistributor _emailDistributor;
        private readonly ILongRunningQueryDetailProvider _detailProvider;
        private readonly ISystemSettingsStore _settingsStore;
        private readonly CustomTimeoutStartDate _customTimeoutStartDate;
        private readonly LongRunningQueryEmailArtifactSetting _emailArtifactSetting;
        private readonly Serilog.ILogger _logger;

        public LongRunningQueryNotifier(ILongRunningQueryEmailDistributor longRunningQueryEmailDistributor,
            ILongRunningQueryDetailProvider longRunningQueryDetailProvider, ISystemSettingsStore settingsStore, CustomTimeoutStartDate customTimeoutStartDate,
            LongRunningQueryEmailArtifactSetting longRunningQueryEmailArtifactSetting, Serilog.ILogger logger)
        {
            _emailDistributor = longRunningQueryEmailDistributor;
            _detailProvider = longRunningQueryDetailProvider;
            _settingsStore = settingsStore;
            _customTimeoutStartDate = customTimeoutStartDate;
            _emailArtifactSetting = longRunningQueryEmailArtifactSetting;
            _logger = logger;
        }

        public Task Run(System.Threading.CancellationToken cancellationToken)
        {
            if (QueryTimeoutProvider.ShouldRestrictQueryTimeout() && CoreSwitch.NotifyLongRunningCubeQueries.Enabled)
            {
                // All work happens synchronously here, and a completed task is returned.
                InnerRun();
            }

            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void InnerRun()
        {
            var gracePeriodDaysLeft = GetGracePeriodDaysLeft();

            if (ShouldSendEmail(_emailArtifactSetting, gracePeriodDaysLeft))
            {
                SendEmail(gracePeriodDaysLeft);
            }
        }

        private int GetGracePeriodDaysLeft()
        {
            // The start date is written before the days-left read, because a null days-left count
            // makes this method throw.
            InitializeCustomTimeoutGracePeriod();

            return QueryTimeoutProvider.GracePeriodDaysLeft() ?? throw new InvalidOperationException("Grace period days left cannot be null. Ensure the custom timeout start date is set.");
        }

        private void InitializeCustomTimeoutGracePeriod()
        {
            // The date is written only when none is stored, so later runs keep the grace period
            // counting from the first run.
            if (_customTimeoutStartDate == CustomTimeoutStartDateValue.NoStartDate)
            {
                _settingsStore.ChangeSettings(w => w.Set(_customTimeoutStartDate, CustomTimeoutStartDateValue.Now));
            }
        }

        private static bool ShouldSendEmail(LongRunningQueryEmailArtifact artifact, int gracePeriodDaysLeft)
        {
            if (artifact.FinalWarningSent)
            {
                return false;
            }

            // LastEmailSent.Value is read only when the artifact is not NeverSentEmail. With 5
            // days left the gap is 3 days, so a send becomes due once more than 72 hours have
            // passed; the strict comparison skips the exact boundary.
            return artifact == LongRunningQueryEmailArtifact.NeverSentEmail ||
                   artifact.LastEmailSent.Value + EmailFrequency(gracePeriodDaysLeft) <
                   DateTime.UtcNow;
        }

        private void SendEmail(int gracePeriodDaysLeft)
        {
            var longRunningQueryDetails = _detailProvider.LongRunningQueryDetailsSince(7);
            // An email goes out only when at least one resource has long-running queries.
            var emailSent = longRunningQueryDetails.Any();

            if (emailSent)
            {
                // The resource summaries are destructured into the log event, so they are stored
                // as a list rather than a single string.
                _logger.ForContext("LongRunningQueries", longRunningQueryDetails.Select(GetLongRunningQueryLogContext), true)
                    .Warning("Found {Count} resources with long-running queries. Grace period days left: {GracePeriodDaysLeft}", longRunningQueryDetails.Count, gracePeriodDaysLeft);

                _emailDistributor.SendWarningEmail(longRunningQueryDetails, gracePeriodDaysLeft);
            }

            // At zero days left, GracePeriodOver is recorded even when no email was sent.
            // Otherwise the artifact changes only after a send, so with no records it stays as it
            // was and the next run checks again.
            if (gracePeriodDaysLeft == 0)
            {
                UpdateArtifact(LongRunningQueryEmailArtifact.GracePeriodOver);
            }
            else if (emailSent)
            {
                UpdateArtifact(LongRunningQueryEmailArtifact.SentWarningEmail);
            }
        }

        private static string GetLongRunningQueryLogContext(ResourceLongRunningQueryDetails queryDetails)
        {
            return $"{queryDetails.ResourceName}: {queryDetails.QueryDurationSeconds} seconds";
        }

        private void UpdateArtifact(LongRunningQueryEmailArtifact artifact)
        {
            _settingsStore.ChangeSettings(w => w.Set(_emailArtifactSetting, artifact));
        }

        private static TimeSpan EmailFrequency(int gracePeriodDaysLeft)
        {
            // More than 3 days left gives a 3-day gap; 3 days or fewer, including zero or below,
            // gives a 1-day gap.
            return TimeSpan.FromDays(gracePeriodDaysLeft > 3 ? 3 : 1);
        }

        public TimeSpan Interval => TimeSpan.FromMinutes(30);
    }
}
