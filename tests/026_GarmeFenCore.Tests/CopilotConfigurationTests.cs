using System;
using System.Collections.Generic;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class CopilotConfigurationTests
    {
        private class Store : ISystemSettingsStore
        {
            public readonly Dictionary<string, string> Values = new();
            public string GetSetting(ISetting setting) => Values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => Values.Remove(key);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(Values));
            private class Writer(Dictionary<string, string> values) : ISettingWriter
            {
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        [Fact]
        public void Only_a_stored_configuration_marked_custom_replaces_the_default()
        {
            var store = new Store();
            var setting = new CopilotConfigurationSetting(store);
            var provider = new CopilotModelConfigurationProvider(setting);
            Assert.Equal(CopilotModelProvider.OpenAi, provider.ConfiguredProviders().ModelProvider);

            var stored = new CopilotConfiguration { ModelProvider = CopilotModelProvider.Anthropic,
                Anthropic = new CopilotModelProviderConfiguration { Model = "m", ApiKey = "k" } };
            store.ChangeSettings(w => w.Set(setting, stored));
            Assert.Equal("gpt-5", provider.ConfiguredProviders().OpenAi.Model);

            stored.IsCustomConfiguration = true;
            store.ChangeSettings(w => w.Set(setting, stored));
            var read = provider.ConfiguredProviders();
            Assert.Equal(CopilotModelProvider.Anthropic, read.ModelProvider);
            Assert.Equal("m", read.Anthropic.Model);
        }
    }
}
