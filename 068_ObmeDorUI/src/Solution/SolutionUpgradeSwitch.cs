using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.UI.Solution
{
    /// <summary>
    /// The solution-upgrade switches, one static field each (gathered by SolutionUpgradeFeatureSwitchesProvider
    /// and ModellerFeatureSwitchesProvider). Written from the fields its callers read; like ModellerSwitch, each
    /// is off unless overridden (live solutions, the latest version, no date pipeline settings kept).
    /// </summary>
    public static class SolutionUpgradeSwitch
    {
        public static readonly FeatureSwitch SolutionUpgradeUseTestingSolutions = new FeatureSwitch(nameof(SolutionUpgradeUseTestingSolutions), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch DeployAnySolutionVersion = new FeatureSwitch(nameof(DeployAnySolutionVersion), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch RetainDatePipelineSettings = new FeatureSwitch(nameof(RetainDatePipelineSettings), FeatureSwitchGroup.Experimental);
    }
}
