/*
 * Serves system settings only from the embedded defaults. Each GetSetting call passes unchanged to
 * IEmbeddedSettingsProvider, so results come from Defaults.json and nothing else is consulted. It
 * is registered as a single instance.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Settings
{
    [SingleInstance(As = new[] {typeof(IEmbeddedSystemSettingsStore)})]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class EmbeddedSystemSettingsStore : IEmbeddedSystemSettingsStore
    {
        private readonly IEmbeddedSettingsProvider _embeddedSettings;

        public EmbeddedSystemSettingsStore(IEmbeddedSettingsProvider embeddedSettings)
        {
            _embeddedSettings = embeddedSettings;
        }

        public string GetSetting(ISetting setting) => _embeddedSettings.EmbeddedSettingValue(setting);
    }
}
