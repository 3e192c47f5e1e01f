using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// What the copilot may do for the signed-in user (written from ICopilotAccessLevels' callers: the chat
/// panel, the reporting/modeller tool sources and the AI notifications). The copilot is usable once an
/// administrator has stored a model configuration whose chosen provider has an API key (the built-in
/// default carries none) and a user is signed in; its data tools then read through that user's own
/// permissions; design tools also need a user who may design some resource type. One instance serves
/// all requests: each read looks at the current user and the stored configuration again.
/// </summary>
[SingleInstance(As = [typeof(ICopilotAccessLevels)])]
public class CopilotAccessLevels : ICopilotAccessLevels
{
    private readonly CopilotConfigurationSetting _configurationSetting;
    private readonly IUserProvider _userProvider;

    public CopilotAccessLevels(CopilotConfigurationSetting configurationSetting, IUserProvider userProvider)
    {
        _configurationSetting = configurationSetting;
        _userProvider = userProvider;
    }

    public bool CanUseCopilot => _userProvider.UserAvailable && IsConfigured;

    public bool CanAccessData => CanUseCopilot;

    public bool CanDesign => CanUseCopilot && SecurityService.CanDesignAnyResource(Organization.Current, _userProvider.User);

    public bool HasFullAccess => CanAccessData && CanDesign;

    private bool IsConfigured
    {
        get
        {
            var configuration = _configurationSetting.Value;
            if (configuration == null || !configuration.IsCustomConfiguration) return false;
            var provider = configuration.ModelProvider switch
            {
                CopilotModelProvider.OpenAi => configuration.OpenAi,
                CopilotModelProvider.Anthropic => configuration.Anthropic,
                CopilotModelProvider.Gemini => configuration.Gemini,
                _ => configuration.Generic,
            };
            return !string.IsNullOrEmpty(provider?.ApiKey);
        }
    }
}
