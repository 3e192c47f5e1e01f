/*
 * Receives installation progress in call order: Install with the full list, then Start, Update and
 * Done or Fail for each feature, and Installed last.
 */
using System;
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public interface IFeatureInstallProgressTracker
    {
        void Install(IReadOnlyCollection<FeatureInfo> features);

        void Start(FeatureInfo feature);

        void Update(FeatureInfo feature, int percentComplete);

        void Fail(FeatureInfo feature, Exception exception);

        void Done(FeatureInfo feature);

        void Installed();
    }
}
