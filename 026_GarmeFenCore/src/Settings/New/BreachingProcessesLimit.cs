/*
 * Declares two licensing settings held in the system settings store. Each is an integer with a
 * maximum of 60 and a default of 60, is marked as a debug setting, and is shown under the
 * licensing category with a localized caption and description. Both are registered as single
 * instances.
 */
#nullable enable
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class BreachingProcessesLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public BreachingProcessesLimit(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "BreachingProcessesLimit";

        public override int Maximum => 60;

        /// <summary>
        /// The default equals the maximum, so an unset value already sits at the upper limit.
        /// </summary>
        protected override int DefaultValue => 60;
        public override bool IsDebugSetting => true;
        public string Category => CoreSettingsText.cLicensing;
        public string Caption => CoreSettingsText.BreachingProcessesLimitCaption;
        public string Description => CoreSettingsText.BreachingProcessesLimitDescription;
    }

    [SingleInstance]
    public class BreachingDaysLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public BreachingDaysLimit(ISystemSettingsStore store)
            : base(store)
        {
        }

        /// <summary>
        /// Uses the same limits as BreachingProcessesLimit; only the key and the texts differ.
        /// </summary>
        public override string Key => "BreachingDaysLimit";

        public override int Maximum => 60;

        protected override int DefaultValue => 60;
        public override bool IsDebugSetting => true;
        public string Category => CoreSettingsText.cLicensing;
        public string Caption => CoreSettingsText.BreachingDaysLimitCaption;
        public string Description => CoreSettingsText.BreachingDaysLimitDescription;
    }
}
