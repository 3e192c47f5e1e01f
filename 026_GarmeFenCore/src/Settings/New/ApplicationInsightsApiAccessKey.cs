/*
 * Declares a plain string system setting stored under ApplicationInsightsApiAccessKey. It has no
 * caption, category or debug flag, so it does not implement IVisibleSystemSetting.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class ApplicationInsightsApiAccessKey : StringSetting<ISystemSettingsStore>
    {
        public ApplicationInsightsApiAccessKey(ISystemSettingsStore store) : base(store) { }

        public override string Key => "ApplicationInsightsApiAccessKey";
    }
}
