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
        [Fact]
        public void Only_a_stored_configuration_marked_custom_replaces_the_default()
        {
            var store = new InMemorySystemSettingsStore();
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
