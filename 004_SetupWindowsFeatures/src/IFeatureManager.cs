/*
 * Looks up Windows features by name and enables them one at a time, reporting percentage progress.
 */
using System;
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public interface IFeatureManager
    {
        IReadOnlyList<FeatureInfo> GetFeatureInfo(IEnumerable<string> featuresName);

        FeatureInfo EnableFeature(FeatureInfo feature, Action<FeatureInfo, int> onProgress);
    }
}
