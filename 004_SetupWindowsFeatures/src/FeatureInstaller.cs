/*
 * Enables each required Windows feature that the system offers but has disabled, then runs
 * aspnet_regiis. Install takes the flattened required list and looks up those names through
 * IFeatureManager. It throws if any name is unknown to the system, then passes the disabled
 * features, in order, to EnableFeatures. The tracker hears Install with the whole list, then
 * Start, Update and Done or Fail for each feature, and Installed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace Setup.WindowsFeatures
{
    public class FeatureInstaller : IFeatureInstaller
    {
        private readonly IRequiredFeaturesProvider _featuresProvider;
        private readonly IFeatureManager _featureManager;
        private readonly IAspNetRegiis _aspNetRegiis;
        private readonly IFeatureInstallProgressTracker _progressTracker;

        public FeatureInstaller(IRequiredFeaturesProvider featuresProvider, IFeatureManager featureManager, IAspNetRegiis aspNetRegiis, IFeatureInstallProgressTracker progressTracker)
        {
            _featuresProvider = featuresProvider;
            _featureManager = featureManager;
            _aspNetRegiis = aspNetRegiis;
            _progressTracker = progressTracker;
        }

        public void Install()
        {
            var requiredFeatures = _featuresProvider.Get().ToList();
            var availableFeatures = _featureManager.GetFeatureInfo(requiredFeatures.Select(f => f.Name));

            // This check must run before anything is enabled, so a missing feature aborts with
            // MissingWindowsFeaturesException before any change is made.
            EnsureAllRequiredFeaturesAreAvailable(requiredFeatures, availableFeatures);

            var missingFeatures = availableFeatures.Where(f => !f.Enabled).ToList();

            // Runs even when nothing is disabled: the tracker gets an empty list, aspnet_regiis
            // still runs and Installed is reported.
            EnableFeatures(missingFeatures);
        }

        private static void EnsureAllRequiredFeaturesAreAvailable(IEnumerable<IFeature> requiredFeatures, IEnumerable<FeatureInfo> availableFeatures)
        {
            IEnumerable<IFeature> missingFeatures = requiredFeatures.Where(f => availableFeatures.None(f1 => f1.Name == f.Name)).ToList();

            if (missingFeatures.Any())
            {
                throw new MissingWindowsFeaturesException(missingFeatures.Select(f => f.Name));
            }
        }

        private void EnableFeatures(IReadOnlyCollection<FeatureInfo> features)
        {
            _progressTracker.Install(features);

            foreach (var feature in features)
            {
                try
                {
                    _progressTracker.Start(feature);
                    var result = _featureManager.EnableFeature(feature, _progressTracker.Update);
                    _progressTracker.Done(result);
                }
                catch (Exception ex)
                {
                    _progressTracker.Fail(feature, ex);
                    // The first failure ends the loop, so later features are skipped and neither
                    // aspnet_regiis nor Installed runs.
                    return;
                }
            }

            _aspNetRegiis.Run();

            _progressTracker.Installed();
        }
    }
}
