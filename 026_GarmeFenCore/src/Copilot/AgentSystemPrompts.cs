namespace GarmeFen.Core.Copilot;

/// <summary>
/// The two system prompts a copilot provider gives an agent: the main prompt and the prompt used when a tool call is
/// retried (empty when the mode has none).
/// </summary>
public record AgentSystemPrompts(string SystemPrompt, string ToolRetryPrompt);
