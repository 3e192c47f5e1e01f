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

        [Fact]
        public void The_copilot_is_usable_only_for_a_signed_in_user_once_a_provider_with_a_key_is_configured()
        {
            var store = new InMemorySystemSettingsStore();
            var setting = new CopilotConfigurationSetting(store);
            var user = new SignedIn { UserAvailable = true };
            var access = new CopilotAccessLevels(setting, user);
            Assert.False(access.CanUseCopilot);

            var stored = new CopilotConfiguration { IsCustomConfiguration = true, ModelProvider = CopilotModelProvider.Gemini,
                OpenAi = new CopilotModelProviderConfiguration { ApiKey = "k" }, Gemini = new CopilotModelProviderConfiguration() };
            store.ChangeSettings(w => w.Set(setting, stored));
            Assert.False(access.CanUseCopilot);

            stored.Gemini.ApiKey = "g";
            store.ChangeSettings(w => w.Set(setting, stored));
            Assert.True(access.CanUseCopilot && access.CanAccessData);

            user.UserAvailable = false;
            Assert.False(access.CanAccessData || access.HasFullAccess);
        }

        private sealed class SignedIn : GarmeFen.Core.Security.IUserProvider
        {
            public bool UserAvailable { get; set; }
            public GarmeFen.Core.Security.User User => null;
        }
    }
}
