/*
 * Recomputes the license user type of every user profile, saves only the profiles whose type
 * changed, and records the UTC finish time in system settings. The pass runs in one of two ways:
 * on the caller's thread through UpdateAllProfilesLicenseUserTypeInfo, or in the background
 * through OnNext. Both ways first cancel the background pass started by an earlier OnNext. The
 * lock guards the one shared CancellationTokenSource, and Dispose cancels any background pass
 * still running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Logging;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// A class for updating license userType of all profiles based on the current license user type state
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAllProfilesLicenseUserTypeUpdater), typeof(ILicenseChangedObserver), typeof(IDatabaseConfiguredObserver) })]
    public class AllProfilesLicenseUserTypeUpdater : IAllProfilesLicenseUserTypeUpdater, ILicenseChangedObserver, IDatabaseConfiguredObserver, IDisposable
    {
        // Guards every read and replacement of _cancellationTokenSource, because OnNext, the
        // synchronous update and Dispose can run on different threads.
        private readonly Object _lock;

        // Source for the current background pass; null before the first OnNext and after a cancel.
        [CanBeNull] private CancellationTokenSource _cancellationTokenSource;

        private readonly IProfileService _profileProvider;
        private readonly IUserTypeLicensing _userTypeLicensing;
        private readonly AllProfilesLicenseUserTypeLastUpdateTime _lastUpdateTime;
        private readonly ISystemSettingsStore _settings;
        private readonly ILogger _logger;

        public AllProfilesLicenseUserTypeUpdater(IProfileService profileProvider, IUserTypeLicensing userTypeLicensing,
            AllProfilesLicenseUserTypeLastUpdateTime lastUpdateTime,
            ISystemSettingsStore settings,
            ILogger logger)
        {
            _profileProvider = profileProvider;
            _userTypeLicensing = userTypeLicensing;
            _lastUpdateTime = lastUpdateTime;
            _settings = settings;
            _logger = logger;
            _lock = new Object();
        }

        public void UpdateAllProfilesLicenseUserTypeInfo(CancellationToken cancellationToken)
        {
            lock (_lock)
            {
                // Only the background pass is cancelled; the synchronous run uses the caller's
                // token, so a later OnNext or Dispose cannot stop it.
                CancelAnyRunningTask();
            }

            InternalRun(cancellationToken);
        }

        public void OnNext()
        {
            CancellationToken cancellationToken;
            lock (_lock)
            {
                CancelAnyRunningTask();

                _cancellationTokenSource = new CancellationTokenSource();
                cancellationToken = _cancellationTokenSource.Token;

                // Task.Run also receives the token, so a pass cancelled before it is scheduled
                // never starts; InternalRun then checks the same token between profiles.
                Task.Run(() => { InternalRun(cancellationToken); }, cancellationToken);
            }
        }

        private void InternalRun(CancellationToken cancellationToken)
        {
            using (_logger.WithTiming(l => l.Information("Updating license user type for all profiles.")))
            {
                foreach (var userProfile in _profileProvider.AllUserProfiles())
                {
                    // Checked before each profile, so a cancelled pass stops before the timestamp
                    // write; profiles already saved keep their new type.
                    cancellationToken.ThrowIfCancellationRequested();

                    var licenseUserTypeChanged = _userTypeLicensing.UpdateLicenseUserTypeInfo(userProfile);

                    if (licenseUserTypeChanged)
                    {
                        _profileProvider.Save(userProfile, OrganizationId.Empty);
                    }
                }

                // Reached only when the loop finishes without cancellation, so the stored time
                // marks the last complete pass.
                _settings.ChangeSettings(w => w.Set(_lastUpdateTime, DateTime.UtcNow));
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                CancelAnyRunningTask();
            }
        }

        private void CancelAnyRunningTask()
        {
            if ((_cancellationTokenSource != null) && (!_cancellationTokenSource.IsCancellationRequested))
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }
    }
}
