/*
 * Declares the reporting chat assistant: a default model configuration, availability only when the
 * context includes all enabled resources, a per-user system prompt plus a support prompt, and a
 * single tool source. Prompts and tools come from injected singletons, so only the prompt text is
 * built per call.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Prompts;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Portal.Copilot.ReportingPrompts;
using Pelvazo.Web.Core.Copilot;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Copilot;

[SingleInstance(As = [typeof(ICopilotProvider)])]
public class TalkDataToMeCopilotProvider : ICopilotProvider
{
	private readonly TalkDataToMePrompt _talkDataToMePrompt;
	private readonly ReportingCopilotTool _reportingCopilotTool;
	private readonly TalkDataToMeCoreConcepts _talkDataToMeCoreConcepts;
	private readonly GenericToolRetryAgentPrompt _genericToolRetryAgentPrompt;
	private readonly ICopilotConfigurationHelpers _copilotConfigurationHelpers;

	public TalkDataToMeCopilotProvider(TalkDataToMePrompt talkDataToMePrompt, ReportingCopilotTool reportingCopilotTool,
		TalkDataToMeCoreConcepts talkDataToMeCoreConcepts, GenericToolRetryAgentPrompt genericToolRetryAgentPrompt,
		ICopilotConfigurationHelpers copilotConfigurationHelpers)
	{
		_talkDataToMePrompt = talkDataToMePrompt;
		_reportingCopilotTool = reportingCopilotTool;
		_talkDataToMeCoreConcepts = talkDataToMeCoreConcepts;
		_genericToolRetryAgentPrompt = genericToolRetryAgentPrompt;
		_copilotConfigurationHelpers = copilotConfigurationHelpers;
	}

	/// <summary>
	/// A new configuration is built on each read, with low reasoning effort and a cap of 10000
	/// tokens.
	/// </summary>
	public CopilotConfiguration Default =>
		_copilotConfigurationHelpers.CreateConfiguration(CopilotModelProvider.OpenAi, new CopilotModelProviderConfiguration
		{
			Model = "gpt-5",
			ReasoningEffort = "low",
			MaxTokens = 10000
		});

	/// <summary>
	/// The view state is ignored; only the presence of the all-enabled-resources context type
	/// decides availability.
	/// </summary>
	public bool IsAvailable(IReadOnlyCollection<CopilotContextType> contextTypes, IViewState activeViewState) =>
		contextTypes.Contains(CopilotContextType.CopilotAllEnabledResources);

	public AgentSystemPrompts GetPrompts(User user, IViewState activeViewState)
	{
		var basePrompt = _talkDataToMePrompt.Prompt(user.UserId, user.Name);
		// The support prompt wraps the core concepts in the generic retry-agent text, so it
		// carries the data-structure description without the guidelines or the user context.
		var supportPrompt = _genericToolRetryAgentPrompt.Prompt(_talkDataToMeCoreConcepts.Prompt);

		return new AgentSystemPrompts(basePrompt, supportPrompt);
	}

	/// <summary>
	/// Always returns the one reporting tool, whatever the view state or context types.
	/// </summary>
	public IToolSource[] GetTools(IViewState? activeViewState, IReadOnlyCollection<CopilotContextType> contextTypes) => [_reportingCopilotTool];

	/// <summary>
	/// The auto-mode description is empty, and Mode below reports chat.
	/// </summary>
	public string AutoModeDescription => "";

	public CopilotMode Mode => CopilotMode.Chat;
}
