/*
 * Declares a string system setting whose stored key is ApplicationInsightsKey. That key differs
 * from the class name, so lookups in the store must use it.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class ApplicationInsightsInstrumentationKey : StringSetting<ISystemSettingsStore>
    {
        public ApplicationInsightsInstrumentationKey(ISystemSettingsStore store) : base(store) {}

        public override string Key => "ApplicationInsightsKey";
    }
}
