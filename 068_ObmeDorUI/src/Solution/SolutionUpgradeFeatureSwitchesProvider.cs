/*
 * Supplies the feature switches declared statically on SolutionUpgradeSwitch, read again through
 * FeatureSwitchHelper on every access to Switches.
 */
using System.Collections.Generic;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.UI.Solution
{
    public class SolutionUpgradeFeatureSwitchesProvider : IFeatureSwitchProvider
    {
        public IEnumerable<FeatureSwitch> Switches => FeatureSwitchHelper.StaticFeatureSwitches(typeof(SolutionUpgradeSwitch));
    }
}
