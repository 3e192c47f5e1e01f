using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Settings;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// Provides a prompt for the Copilot bot context. This is used to inform the Copilot
/// about the current context, such as the conversation ID and time zone in Teams bot scenarios.
/// </summary>
[SingleInstance(As = [ typeof(ICopilotBotContextPromptProvider) ])]
public class CopilotBotContextPromptProvider() : ICopilotBotContextPromptProvider
{
    public string GetContextPrompt(CopilotBotRequest request)
    {
        // Modes other than Teams get no context prompt (null).
        string prompt = request.BotMode switch
        {
            CopilotMode.Teams => GetTeamsBotContextPrompt(request),
            _ => null
        };
        
        return prompt;
    }

    private static string GetTeamsBotContextPrompt(CopilotBotRequest request)
    {
        var teamsRequest = request as TeamsBotRequest;
        
        // Needs a TeamsBotRequest with a conversation ID, otherwise null, even in Teams mode. A
        // null time zone prints as empty text.
        if (teamsRequest is not null && !string.IsNullOrEmpty(teamsRequest.ConversationId))
        {
            return $"Context: This conversation is taking place in Teams. Conversation ID: {teamsRequest.ConversationId}. TimeZone: {teamsRequest.TimeZoneId}";
        }
        
        return null;
    }
}
