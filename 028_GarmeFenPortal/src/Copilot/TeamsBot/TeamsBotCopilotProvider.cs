/*
 * Supplies the Teams bot's copilot setup: an OpenAI model configuration, a system prompt built for
 * the calling user plus a generic retry prompt, and the reporting and notification tools. The
 * provider is registered as a single instance, and IsAvailable returns false for every context and
 * view state.
 */
using System.Collections.Generic;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Prompts;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Security;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Copilot;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Copilot.TeamsBot;

[SingleInstance(As = [typeof(ICopilotProvider)])]
public class TeamsBotCopilotProvider : ICopilotProvider
{
    private readonly TeamsBotPrompt m_teamsBotPrompt;
    private readonly ReportingCopilotTool m_reportingCopilotTool;
    private readonly TeamsAiNotificationCopilotTool m_teamsAiNotificationCopilotTool;
    private readonly GenericToolRetryAgentPrompt m_genericToolRetryAgentPrompt;
    private readonly ICopilotConfigurationHelpers m_copilotConfigurationHelpers;

    public TeamsBotCopilotProvider(
        TeamsBotPrompt teamsBotPrompt,
        ReportingCopilotTool reportingCopilotTool,
        TeamsAiNotificationCopilotTool teamsAiNotificationCopilotTool,
        GenericToolRetryAgentPrompt genericToolRetryAgentPrompt,
        ICopilotConfigurationHelpers copilotConfigurationHelpers)
    {
        m_teamsBotPrompt = teamsBotPrompt;
        m_reportingCopilotTool = reportingCopilotTool;
        m_teamsAiNotificationCopilotTool = teamsAiNotificationCopilotTool;
        m_genericToolRetryAgentPrompt = genericToolRetryAgentPrompt;
        m_copilotConfigurationHelpers = copilotConfigurationHelpers;
    }
    
    /// <summary>
    /// A new configuration is built through the helper on each read: model gpt-5, low reasoning
    /// effort, at most 10,000 tokens.
    /// </summary>
    public CopilotConfiguration Default => m_copilotConfigurationHelpers.CreateConfiguration(CopilotModelProvider.OpenAi, new CopilotModelProviderConfiguration()
    {
        Model = "gpt-5",
        ReasoningEffort = "low",
        MaxTokens = 10_000
    });

    public bool IsAvailable(IReadOnlyCollection<CopilotContextType> contextTypes, IViewState? activeViewState)
    {
        return false;
    }

    public string AutoModeDescription => string.Empty;

    public AgentSystemPrompts GetPrompts(User user, IViewState? activeViewState)
    {
        // The system prompt is personalised with the user's id and name, while the retry prompt is
        // given an empty argument.
        string systemPrompt = m_teamsBotPrompt.Prompt(user.UserId, user.Name);
        string retryPrompt = m_genericToolRetryAgentPrompt.Prompt(string.Empty);
        return new AgentSystemPrompts(systemPrompt, retryPrompt);
    }

    /// <summary>
    /// Returns a new array on each call with the same two tools in the same order, whatever the
    /// view state or context types.
    /// </summary>
    public IToolSource[] GetTools(IViewState? activeViewState, IReadOnlyCollection<CopilotContextType> contextTypes) => [m_reportingCopilotTool, m_teamsAiNotificationCopilotTool];
    public CopilotMode Mode => CopilotMode.Multiple;
}
