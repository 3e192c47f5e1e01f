/*
 * Picks system prompts and tool sources by copilot mode, optionally scoped to a resource id.
 */
using System;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Copilot;

public interface ISwitchingCopilotProvider
{
	AgentSystemPrompts GetPrompts(User user, CopilotMode mode, Guid? activeResource);

	IToolSource[] GetTools(CopilotMode mode, Guid? resourceId);
}
