/*
 * Defines an integer system setting stored through ISystemSettingsStore under the key
 * PicklistRefreshTimeoutSeconds, with default 15, minimum 0, and localized category, caption and
 * description for display.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;
using ObmeDor.UI.Localization;
using ObmeDor.Core;

namespace ObmeDor.UI.Controllers
{
    [SingleInstance]
    public class PicklistRefreshTimeoutSeconds : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PicklistRefreshTimeoutSeconds(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "PicklistRefreshTimeoutSeconds";

        protected override int DefaultValue => 15;

        public override int Minimum => 0;

        public string Category => CoreSettingsText.cPerformance;

        public string Caption => DataModellingSettingsText.PicklistRefreshTimeoutCaption;

        public string Description => DataModellingSettingsText.PicklistRefreshTimeoutDescription;

        /// <summary>
        /// Builds a new one-element array on every read, naming EnumPipelines as the only feature
        /// switch tied to this setting.
        /// </summary>
        public override IEnumerable<FeatureSwitch> FeatureSwitches => new[]
        {
            ModellerCoreSwitch.EnumPipelines,
        };
    }
}
