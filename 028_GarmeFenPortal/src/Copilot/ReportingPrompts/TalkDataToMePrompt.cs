/*
 * Builds the reporting agent's system prompt by joining the core-concepts, response-guideline and
 * tool-guideline sections. A stored per-user override can replace that combined text, and the
 * user-context section is always appended.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Prompts;

namespace GarmeFen.Portal.Copilot.ReportingPrompts;

[SingleInstance(As = [typeof(TalkDataToMePrompt), typeof(ICustomizablePrompt)])]
public class TalkDataToMePrompt : CustomizablePrompt
{
	private readonly TalkDataToMeCoreConcepts _coreConcepts;
	private readonly TalkDataToMeToolGuidelines _toolGuidelines;
	private readonly CopilotResponseGuidelines _responseGuidelines;
	private readonly UserContext _userContext;

	public TalkDataToMePrompt(PromptOverrideStore promptOverrideStore, TalkDataToMeCoreConcepts talkDataToMeCoreConcepts,
		TalkDataToMeToolGuidelines talkDataToMeToolGuidelines, CopilotResponseGuidelines copilotResponseGuidelines, UserContext userContext) : base(promptOverrideStore)
	{
		_coreConcepts = talkDataToMeCoreConcepts;
		_toolGuidelines = talkDataToMeToolGuidelines;
		_responseGuidelines = copilotResponseGuidelines;
		_userContext = userContext;
	}

	public override string PromptKey => "Reporting Agent";

	/// <summary>
	/// Sections are joined with blank lines in a fixed order: concepts, then response guidelines,
	/// then tool guidelines.
	/// </summary>
	public override string OverridablePrompt() => $"{_coreConcepts.Prompt}\r\n\r\n{_responseGuidelines.Prompt}\r\n\r\n{_toolGuidelines.Prompt}";

	/// <summary>
	/// A non-null override replaces all three sections but not the user context, e.g. an override
	/// of "X" gives "X", a blank line, then the user-context text.
	/// </summary>
	public string Prompt(string userId, string userDisplayName) => $"{GetPromptOverride(userId) ?? OverridablePrompt()}\r\n\r\n{_userContext.Prompt(userDisplayName)}";
}
