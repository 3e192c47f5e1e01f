/*
 * Declares a boolean system setting under the key ApplicationInsightsDeveloperMode. It carries no
 * caption or category because it does not implement IVisibleSystemSetting.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class ApplicationInsightsDeveloperMode : BooleanSetting<ISystemSettingsStore>
    {
        public ApplicationInsightsDeveloperMode(ISystemSettingsStore store) : base(store) { }

        public override string Key => "ApplicationInsightsDeveloperMode";
    }
}
