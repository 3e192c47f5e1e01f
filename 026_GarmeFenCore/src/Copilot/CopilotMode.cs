namespace GarmeFen.Core.Copilot;

/// <summary>
/// Which assistant a conversation talks to; each copilot provider answers for one mode (written from the providers
/// and callers that name the members).
/// </summary>
public enum CopilotMode
{
    Documentation,
    Reporting,
    Specialized,
    Chat,
    Multiple,
    Teams,
    AiTeamsBotNotification
}
