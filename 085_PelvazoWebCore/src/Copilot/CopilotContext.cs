/*
 * Immutable per-request state for copilot tools: user, available views, request flags, Teams
 * conversation details and time zone, plus key lookup of a view.
 */
using System;
using System.Linq;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core.Copilot;

public record CopilotContext()
{
	public Guid StoredConversationId { get; init; }
	public required User User { get; init; }
	public Web.Core.Resources.IViewState[] Views { get; init; } = Array.Empty<Web.Core.Resources.IViewState>();
	public bool CopilotEnabledReports { get; init; }
	public bool IsApiRequest { get; init; }
	public TeamsBotEnvironment TeamsEnvironment { get; init; }
	public string TeamsConversationId { get; init; } = string.Empty;
	public string UserTimeZoneId { get; init; } = string.Empty;
	public bool AutoApproveTools { get; init; }

	/// <summary>
	/// Compares each view's key, cast to string, with ordinal equality; the first match wins, and
	/// no match throws instead of returning null.
	/// </summary>
	public Web.Core.Resources.IViewState GetViewState(string viewStateKey)
		=> Views.FirstOrDefault(v => (string)v.ViewStateKey == viewStateKey)
		?? throw new InvalidToolUsageException("Specified view state is not available.");
}
