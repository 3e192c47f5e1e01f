/*
 * Builds the reporting agent's system prompt from three fixed sections. An override looked up by
 * user id can replace those sections, and user context is always appended.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Prompts;

namespace GarmeFen.Portal.Copilot.ReportingPrompts;

/// <summary>
/// Registered as one shared instance under both its own type and ICustomizablePrompt, so either can
/// be resolved.
/// </summary>
[SingleInstance(As = [typeof(ReportingAgentPrompt), typeof(ICustomizablePrompt)])]
public class ReportingAgentPrompt : CustomizablePrompt
{
	private readonly ReportingCoreConcepts _reportingCoreConcepts;
	private readonly ReportingToolGuidelines _reportingToolGuidelines;
	private readonly CopilotResponseGuidelines _copilotResponseGuidelines;
	private readonly UserContext _userContext;

	public ReportingAgentPrompt(
		PromptOverrideStore promptOverrideStore,
		ReportingCoreConcepts reportingCoreConcepts,
		ReportingToolGuidelines reportingToolGuidelines,
		CopilotResponseGuidelines copilotResponseGuidelines,
		UserContext userContext) : base(promptOverrideStore)
	{
		_reportingCoreConcepts = reportingCoreConcepts;
		_reportingToolGuidelines = reportingToolGuidelines;
		_copilotResponseGuidelines = copilotResponseGuidelines;
		_userContext = userContext;
	}

	public override string PromptKey => "Reporting Agent";

	public override string OverridablePrompt()
	{
		// Sections are joined by blank lines (two CRLFs) in this order: core concepts, response
		// guidelines, tool guidelines.
		return $"{_reportingCoreConcepts.Prompt}\r\n\r\n" +
		       $"{_copilotResponseGuidelines.Prompt}\r\n\r\n" +
		       $"{_reportingToolGuidelines.Prompt}";
	}

	public string Prompt(string userId, string userDisplayName)
	{
		// An override, when present, replaces the whole combined default text, not a single
		// section.
		var p = GetPromptOverride( userId ) ?? OverridablePrompt();
		// User context goes after either text, so an override cannot drop it.
		return $"{p}\r\n\r\n{_userContext.Prompt( userDisplayName )}";
	}
}
