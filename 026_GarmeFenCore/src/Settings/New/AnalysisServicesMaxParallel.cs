/*
 * Defines an integer system setting for a parallelism limit. It defaults to 0, is listed under
 * Performance, is marked as a debug setting, is hidden in cloud deployments and is tied to one
 * feature switch.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class AnalysisServicesMaxParallel : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AnalysisServicesMaxParallel(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "AnalysisServicesMaxParallel";

        /// <summary>
        /// Maximum is int.MaxValue, so IntegerSetting.Validate checks only the lower bound. That
        /// bound stays int.MinValue here, so any int passes.
        /// </summary>
        public override int Maximum => int.MaxValue;
        protected override int DefaultValue => 0;
        public override bool IsDebugSetting => true;
        public override bool HideInCloud => true;
        public string Category => CoreSettingsText.cPerformance;
        public string Caption => CoreSettingsText.AnalysisServicesMaxParallelCaption;
        public string Description => CoreSettingsText.AnalysisServicesMaxParallelDescription;

        public override IEnumerable<FeatureSwitch> FeatureSwitches => new[] { CoreSwitch.AnalysisServicesMaxParallelApplicationSetting };
    }
}
