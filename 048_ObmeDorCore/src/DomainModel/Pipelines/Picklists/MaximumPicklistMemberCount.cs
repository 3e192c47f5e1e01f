/*
 * Defines the integer system setting that caps how many members a picklist fetch returns. It is
 * stored under the key "MaximumPicklistMemberCount" in the system settings store and defaults to
 * 100. It is tied to the ConfigurablePicklistCount feature switch and supplies category, caption
 * and description text.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists
{
    [SingleInstance]
    public class MaximumPicklistMemberCount : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public MaximumPicklistMemberCount(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
            => nameof(MaximumPicklistMemberCount);

        public override IEnumerable<FeatureSwitch> FeatureSwitches
            => new[]
            {
                ModellerCoreSwitch.ConfigurablePicklistCount,
            };

        protected override int DefaultValue
            => 100;

        public string Category
            => CoreSettingsText.cMiscellaneous;

        public string Caption
            => PicklistText.PicklistMaximumCount_Caption;

        public string Description
            => PicklistText.PicklistMaximumCount_Description;
    }
}
