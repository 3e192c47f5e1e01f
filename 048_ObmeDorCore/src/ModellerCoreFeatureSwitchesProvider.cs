/*
 * Exposes the feature switches declared statically on ModellerCoreSwitch through the feature
 * switch provider interface.
 */
using System.Collections.Generic;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core
{
    public class ModellerCoreFeatureSwitchesProvider : IFeatureSwitchProvider
    {
        public IEnumerable<FeatureSwitch> Switches
        {
            get
            {
                // The switch list is rebuilt on each read of Switches and is not cached here.
                return
                    FeatureSwitchHelper.StaticFeatureSwitches(
                        typeof(ModellerCoreSwitch));
            }
        }
    }
}
