using System.Collections.Generic;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class ValriRiaFeatureSwitchesProvider : IFeatureSwitchProvider
    {
        /// <summary>
        /// Switches are gathered from the static fields of ValriRiaSwitch, so a new switch only
        /// needs a new field there.
        /// </summary>
        public IEnumerable<FeatureSwitch> Switches => FeatureSwitchHelper.StaticFeatureSwitches(typeof(ValriRiaSwitch));
    }

    public static class ValriRiaSwitch
    {
        /// <summary>
        /// Testing group switch: when enabled, upgrades run even on unchanged models.
        /// </summary>
        public static readonly FeatureSwitch ValriRiaApiForceUpgrade = new FeatureSwitch(nameof(ValriRiaApiForceUpgrade), FeatureSwitchGroup.Testing, "Enabling this will force the ValriRia API to always upgrade the model, even if there are no changes.", FeatureSwitchStage.Active, "", null);
    }
}
