/*
 * Answers setting lookups from a Defaults.json resource embedded in this assembly. The file is
 * deserialized into EmbeddedDefaults on the first lookup and reused afterward, and each lookup
 * uses the setting's Key to index the SystemSettings map.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Newtonsoft.Json;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Helpers.Settings
{
    [SingleInstance(As = new[] {typeof(IEmbeddedSettingsProvider)})]
    public class EmbeddedSettingsProvider : IEmbeddedSettingsProvider
    {
        // Lazy's default thread-safety mode runs the loader only once, even under concurrent first
        // calls. If the loader throws, the same exception is rethrown on every later access.
        private readonly System.Lazy<EmbeddedDefaults> _settings = new System.Lazy<EmbeddedDefaults>(LoadEmbeddedDefaults);

        public string EmbeddedSettingValue(ISetting setting)
        {
            return _settings.Value.SystemSettings.Get(setting.Key);
        }

        private static EmbeddedDefaults LoadEmbeddedDefaults()
        {
            return JsonConvert.DeserializeObject<EmbeddedDefaults>(typeof(EmbeddedSettingsProvider).Assembly.GetEmbeddedResourceString(EmbeddedDefaultsResourceName));
        }

        private static string EmbeddedDefaultsResourceName => @"Defaults.json";
    }

    public class EmbeddedDefaults
    {
        [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
        public required Dictionary<string, string> SystemSettings { get; set; }
    }
}
