/*
 * Declares a string system setting stored under ApplicationInsightsTenantName, without visible
 * metadata, registered as a single instance over the system settings store.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class ApplicationInsightsTenantName : StringSetting<ISystemSettingsStore>
    {
        public ApplicationInsightsTenantName(ISystemSettingsStore store) : base(store) { }

        public override string Key => "ApplicationInsightsTenantName";
    }
}
