/*
 * Declares a copilot provider's contract: its mode, prompts per user and resource, and tools per
 * resource.
 */
using System;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Copilot;

public interface ICopilotProvider
{
    CopilotMode Mode { get; }

    AgentSystemPrompts GetPrompts(User user, Guid? activeResourceId);

    IToolSource[] GetTools(Guid? resourceId);
}
