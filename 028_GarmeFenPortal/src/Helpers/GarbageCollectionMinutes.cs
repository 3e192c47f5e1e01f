/*
 * Declares a debug-only integer system setting, backed by the system settings store under its key,
 * for the interval between background garbage collection runs; it defaults to 5 and declares 5 as
 * its minimum.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance]
    public class GarbageCollectionMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public GarbageCollectionMinutes(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "GarbageCollectionMinutes";
        protected override int DefaultValue => 5;
        public override bool IsDebugSetting => true;

        public override int Minimum => 5;

        public string Category => CoreSettingsText.cPerformance;

        public string Caption => "Garbage Collection Minutes";

        public string Description => "Interval for background garbage collection to run";
    }
}
