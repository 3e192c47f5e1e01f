/*
 * Throttles processing-time emails before passing them to the distributor: blocked notices go out
 * at most once a day and warnings at most once every seven days. Both kinds read and write the
 * same stored artifact, so sending either one restarts the wait for both. Each call logs its
 * outcome, at warning level when an email is sent and at information level when it is held back.
 * ClearLastNotificationTime resets the artifact so that the next call of either kind sends at
 * once.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Processing;
using Pelvazo.Time;
using Serilog;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
    [SingleInstance(As = new[] { typeof(IProcessingTimeEmailManager) })]
    public class ProcessingTimeEmailManager : IProcessingTimeEmailManager
    {
        static readonly TimeSpan BlockedEmailThrottleInterval = TimeSpan.FromDays(1);
        static readonly TimeSpan WarningEmailThrottleInterval = TimeSpan.FromDays(7);
        private IProcessingTimeEmailDistributor _processingTimeEmailDistributor;
        private ProcessingTimeEmailArtifactSetting _processingTimeEmailArtifactSetting;
        private ISystemSettingsStore _settingsStore;
        private IClock _clock;
        private ILogger _logger;

        public ProcessingTimeEmailManager(IProcessingTimeEmailDistributor processingTimeEmailDistributor, ProcessingTimeEmailArtifactSetting processingTimeEmailArtifactSetting, ISystemSettingsStore settingsStore, IClock clock, ILogger logger)
        {
            _processingTimeEmailDistributor = processingTimeEmailDistributor;
            _processingTimeEmailArtifactSetting = processingTimeEmailArtifactSetting;
            _settingsStore = settingsStore;
            _clock = clock;
            _logger = logger;
        }

        public void SendBlockedEmail(BlockedProcessingTimeEvaluation blockedEvaluation)
        {
            var artifact = _processingTimeEmailArtifactSetting.Value;
            var utcNow = _clock.UtcNow;

            if (ShouldSendNotification(artifact, utcNow, BlockedEmailThrottleInterval))
            {
                _processingTimeEmailDistributor.SendBlockedEmail(blockedEvaluation);
                // The timestamp is stored only after the distributor call returns. If that call
                // throws, nothing is saved and the next call tries again.
                SetLastNotificationTime(artifact, utcNow);

                _logger.ForContext("LastNotification", utcNow)
                    .ForContext("NotificationEmailSent", true)
                    .Warning("Processing blocked due to time limit exceeded");
            }
            else
            {
                _logger.ForContext("LastNotification", artifact.LastNotification)
                    .ForContext("NotificationEmailSent", false)
                    .Information("Processing blocked due to time limit exceeded");
            }
        }

        public void SendWarningEmail(WarningProcessingTimeEvaluation warningEvaluation)
        {
            var artifact = _processingTimeEmailArtifactSetting.Value;
            var utcNow = _clock.UtcNow;

            if (ShouldSendNotification(artifact, utcNow, WarningEmailThrottleInterval))
            {
                _processingTimeEmailDistributor.SendWarningEmail(warningEvaluation);
                SetLastNotificationTime(artifact, utcNow);

                _logger.ForContext("LastNotification", utcNow)
                    .ForContext("GracePeriodDaysLeft", warningEvaluation.GracePeriodInfo.DaysLeft(utcNow))
                    .Warning("Processing time limit exceeded");
            }
            else
            {
                _logger.ForContext("LastNotification", artifact.LastNotification)
                    .ForContext("GracePeriodDaysLeft", warningEvaluation.GracePeriodInfo.DaysLeft(utcNow))
                    .Information("Processing time limit exceeded");
            }
        }

        // A send is due when no notification has been recorded since the last reset, or when the
        // full interval has elapsed. For example, with the last notice 6 days and 23 hours ago, a
        // warning (7-day interval) is held back while a blocked email (1-day interval) goes out.
        static bool ShouldSendNotification(ProcessingTimeEmailArtifact artifact, DateTime utcNow, TimeSpan throttleInterval)
        {
            return artifact == ProcessingTimeEmailArtifact.NotInBreach ||
                   utcNow - artifact.LastNotification >= throttleInterval;
        }

        void SetLastNotificationTime(ProcessingTimeEmailArtifact artifact, DateTime utcNow)
        {
            // Writes a copy of the artifact with only LastNotification replaced, so any other
            // fields keep the values that were read.
            _settingsStore.ChangeSettings(writer =>
                writer.Set(_processingTimeEmailArtifactSetting, artifact with { LastNotification = utcNow }));
        }
        
        // Stores NotInBreach, which ShouldSendNotification treats as due regardless of the elapsed
        // time.
        public void ClearLastNotificationTime()
        {
            _settingsStore.ChangeSettings(writer => writer.Set(_processingTimeEmailArtifactSetting, ProcessingTimeEmailArtifact.NotInBreach));
        }
    }
}
