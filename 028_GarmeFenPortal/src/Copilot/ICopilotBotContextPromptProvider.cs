/*
 * Builds a context prompt string from a copilot bot request.
 */
namespace GarmeFen.Portal.Copilot;

public interface ICopilotBotContextPromptProvider
{
    string GetContextPrompt(CopilotBotRequest request);
}
