using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// Provides access to copilot provider and model configuration.
/// </summary>
public interface ICopilotModelConfigurationProvider
{
    /// <summary>
    /// Gets the current copilot configuration, including provider and model settings.
    /// </summary>
    /// <returns>The copilot configuration.</returns>
    CopilotConfiguration ConfiguredProviders();
}
