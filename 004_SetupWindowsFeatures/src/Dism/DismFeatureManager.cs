/*
 * Queries and enables Windows optional features through the DISM API, falling back to the Dism.exe
 * command line when an API enable throws. Each lookup and each API enable opens its own online
 * session from DismSessionManager and closes it before returning. FeatureInstaller first asks for
 * info on the required names, then enables the disabled ones one at a time. Each enable reports
 * integer progress through onProgress, and an enable that does work returns a freshly read
 * FeatureInfo, so the caller sees the state after installation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Dism;

namespace Setup.WindowsFeatures.Dism
{
    public class DismFeatureManager : IFeatureManager
    {
        private readonly DismSessionManager _sessionManager;
        private readonly DismCommandLineExecutor _commandLineExecutor;

        public DismFeatureManager(DismSessionManager sessionManager, DismCommandLineExecutor commandLineExecutor)
        {
            _sessionManager = sessionManager;
            _commandLineExecutor = commandLineExecutor;
        }

        public IReadOnlyList<FeatureInfo> GetFeatureInfo(IEnumerable<string> featureNames)
        {
            using (var session = _sessionManager.OpenSession())
            {
                var availableFeatures = DismApi.GetFeatures(session).Select(f => f.FeatureName);

                // Intersect keeps the order of featureNames and drops names DISM does not list, so
                // dependency order survives and absent features are simply missing from the
                // result. ToList runs the query before the session is disposed.
                return featureNames.Intersect(availableFeatures).Select(f => GetFeatureInfo(session, f)).ToList();
            }
        }

        public FeatureInfo EnableFeature(FeatureInfo feature, Action<FeatureInfo, int> onProgress)
        {
            // An enabled feature comes back as the same instance, with no DISM call and no
            // progress report.
            if (feature.Enabled)
            {
                // Already enabled
                return feature;
            }

            return TryEnableFeature(feature, onProgress);
        }

        public FeatureInfo TryEnableFeature(FeatureInfo feature, Action<FeatureInfo, int> onProgress)
        {
            try
            {
                EnableFeatureWithApi(feature, onProgress);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without trying the command line.
                throw;
            }
            catch (Exception)
            {
                // Feature installation may fail when using DISM API, but it's not missing. e.g. IIS-ASPNET45 feature
                // is not enabled when installing failed previously but we still get an IIS-ASPNET45 entry with enabled
                // property set to false.

                // We would rather use DISM command line util
                EnableFeatureWithCommandLine(feature, onProgress);

                // After the fallback, success is decided only by this re-query, since the
                // command-line run reports nothing. An exception from the fallback or from the
                // re-query replaces the original one.
                var installedFeature = GetFeatureInfo(feature);

                if (installedFeature.Enabled)
                {
                    return installedFeature;
                }

                // Rethrows the original API exception, with its stack trace, when the feature is
                // still not enabled.
                throw;
            }

            // Re-read after an API success, so the result carries the new Enabled and
            // RestartRequired values.
            return GetFeatureInfo(feature);
        }

        private void EnableFeatureWithApi(FeatureInfo feature, Action<FeatureInfo, int> onProgress)
        {
            using (var session = _sessionManager.OpenSession())
            {
                DismApi.EnableFeatureByPackageName(session, feature.Name, null, true, true, null,
                    progress =>
                    {
                        // Integer percentage: Current 3 of Total 8 gives 300 / 8 = 37.
                        int percentComplete = progress.Current * 100 / progress.Total;

                        onProgress(feature, percentComplete);
                    });
            }
        }

        private void EnableFeatureWithCommandLine(FeatureInfo feature, Action<FeatureInfo, int> onProgress)
        {
            _commandLineExecutor.EnableFeature(feature);
            // Reports 100 as soon as Dism.exe returns, whatever its outcome.
            onProgress(feature, 100);
        }

        private FeatureInfo GetFeatureInfo(FeatureInfo feature)
        {
            using (var session = _sessionManager.OpenSession())
            {
                return GetFeatureInfo(session, feature.Name);
            }
        }

        private FeatureInfo GetFeatureInfo(DismSession session, string name)
        {
            var feature = DismApi.GetFeatureInfo(session, name);
            // InstallPending counts as enabled and also flags a restart, so it gives Enabled true
            // and RestartRequired true. Any state other than Installed or InstallPending gives
            // Enabled false.
            bool restartRequired = feature.FeatureState == DismPackageFeatureState.InstallPending;
            bool enabled = feature.FeatureState == DismPackageFeatureState.Installed || feature.FeatureState == DismPackageFeatureState.InstallPending;
            return new FeatureInfo(feature.FeatureName, feature.DisplayName, feature.Description, enabled, restartRequired);
        }
    }
}
