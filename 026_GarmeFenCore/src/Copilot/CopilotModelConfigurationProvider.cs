/*
 * Supplies the Copilot model configuration through a single shared instance registered as
 * ICopilotModelProvider. On each call it reads the injected setting and returns it when it is
 * marked custom. Otherwise it returns a newly built default that selects OpenAi and leaves the
 * other providers empty.
 */
using System.Security.Cryptography.X509Certificates;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Copilot
{
    public interface ICopilotModelProvider
    {
        CopilotConfiguration ConfiguredProviders();
    }

    [SingleInstance(As = new []{typeof(ICopilotModelProvider)})]
    public class CopilotModelConfigurationProvider : ICopilotModelProvider
    {
        private readonly CopilotConfigurationSetting configurationSetting;

        public CopilotModelConfigurationProvider(CopilotConfigurationSetting setting)
        {
            configurationSetting = setting;
        }

        public CopilotConfiguration ConfiguredProviders()
        {
            // The setting's Value is read on every call rather than cached, so a later change to
            // it is picked up.
            if(!configurationSetting.Value.IsCustomConfiguration)
                return Default();

            return configurationSetting.Value;
        }

        // This builds a new object on each call, so a caller that changes the result does not
        // alter later defaults.
        private static CopilotConfiguration Default()
        {
            return new CopilotConfiguration
            {
                ModelProvider = CopilotModelProvider.OpenAi,
                OpenAi = new CopilotModelProviderConfiguration
                {
                    ApiKey = "<OPENAI_API_KEY>",
                    Model = "gpt-5",
                    ReasoningEffort = "minimal",
                    MaxTokens = 10_000
                },
                Anthropic = new CopilotModelProviderConfiguration(),
                Gemini = new CopilotModelProviderConfiguration(),
                Generic = new CopilotModelProviderConfiguration()
            };
        }
    }
}
