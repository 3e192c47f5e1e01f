/*
 * Supplies the Copilot model configuration: the stored setting is returned only when it is marked
 * as custom, and otherwise a fixed built-in configuration is returned. The class is registered as
 * a single instance behind ICopilotModelConfigurationProvider.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Copilot
{
    [SingleInstance(As = [typeof(ICopilotModelConfigurationProvider)])]
    public class CopilotModelConfigurationConfigurationProvider : ICopilotModelConfigurationProvider
    {
        private readonly CopilotConfigurationSetting _setting;
        public CopilotModelConfigurationConfigurationProvider(CopilotConfigurationSetting setting)
        {
            _setting = setting;
        }

        public CopilotConfiguration ConfiguredProviders()
        {
            // Unless IsCustomConfiguration is set, every other stored value is ignored, and
            // Default() builds a new object on each such call.
            if (!_setting.Value.IsCustomConfiguration)
                return Default();

            return _setting.Value;
        }

        private static CopilotConfiguration Default()
        {
            // OpenAi is the selected provider and the only one with filled-in values. The other
            // three providers get empty configuration objects rather than null.
            var config = new CopilotConfiguration
            {
                ModelProvider = CopilotModelProvider.OpenAi,
                OpenAi = new CopilotModelProviderConfiguration
                {
                    ApiKey = "YOUR_OPENAI_API_KEY",
                    Model = "gpt-5",
                    ReasoningEffort = "low",
                    MaxTokens = 10000
                },
                Anthropic = new CopilotModelProviderConfiguration(),
                Gemini = new CopilotModelProviderConfiguration(),
                Generic = new CopilotModelProviderConfiguration()
            };

            return config;
        }
    }
}
