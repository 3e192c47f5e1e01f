using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// Builds a copilot configuration (e.g. a copilot provider's default) from one provider's settings.
/// </summary>
public interface ICopilotConfigurationHelpers
{
    CopilotConfiguration CreateConfiguration(CopilotModelProvider modelProvider, CopilotModelProviderConfiguration providerConfiguration);
}

/// <summary>
/// The given provider is the chosen one and carries the given settings; the others get empty settings, as in the
/// built-in default.
/// </summary>
[SingleInstance(As = [typeof(ICopilotConfigurationHelpers)])]
public class CopilotConfigurationHelpers : ICopilotConfigurationHelpers
{
    public CopilotConfiguration CreateConfiguration(CopilotModelProvider modelProvider, CopilotModelProviderConfiguration providerConfiguration)
    {
        CopilotModelProviderConfiguration For(CopilotModelProvider provider)
            => provider == modelProvider ? providerConfiguration : new CopilotModelProviderConfiguration();

        return new CopilotConfiguration
        {
            ModelProvider = modelProvider,
            OpenAi = For(CopilotModelProvider.OpenAi),
            Anthropic = For(CopilotModelProvider.Anthropic),
            Gemini = For(CopilotModelProvider.Gemini),
            Generic = For(CopilotModelProvider.Generic),
        };
    }
}
