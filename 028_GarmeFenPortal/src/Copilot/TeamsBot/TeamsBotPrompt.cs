/*
 * Builds the system prompt text for the Teams bot. It takes the per-user prompt from the injected
 * TalkDataToMePrompt and appends two fixed markdown sections: one explains the three notification
 * types, and one sets Teams response rules. The only state is that readonly dependency plus the
 * two constants, so Prompt can be called any number of times once the object is built.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Copilot.ReportingPrompts;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
/// With this Autofac attribute the container hands out one shared instance. The class never changes
/// its own fields after construction, so callers sharing it see the same behaviour.
/// </summary>
[SingleInstance]
public class TeamsBotPrompt
{
    /// <summary>
    /// Supplies the reporting prompt, which always comes first in the combined text.
    /// </summary>
    private readonly TalkDataToMePrompt talkDataToMePrompt;

    public TeamsBotPrompt(TalkDataToMePrompt talkDataToMePrompt)
    {
        this.talkDataToMePrompt = talkDataToMePrompt;
    }

    /// <summary>
    /// The model reads this text as instructions. Editing a notification type's description or the
    /// rule that Periodic needs a schedule changes how the bot interprets user requests.
    /// </summary>
    private const string NotificationConcepts = """
                                                ## Notifications
                                                
                                                Users can create notifications to be alerted when specific conditions are met. There are three types:
                                                - **Transitional**: Triggers when a condition changes from false to true (e.g., "alert when sales drop below $50k")
                                                - **State**: Triggers every time the condition is true during scheduled checks (e.g., "alert every hour if sales are above $100k")
                                                - **Periodic**: Sends regular reports regardless of condition (e.g., "send me daily sales summary at 8 AM")
                                                
                                                When creating notifications, ensure:
                                                - The condition is clear and specific
                                                - A schedule is provided for Periodic notifications (required)
                                                - The monitor resource ID references a valid Copilot-enabled resource
                                                """;

    /// <summary>
    /// Fixes the output formats the model is told to produce, such as the "✅ - Notification
    /// created:" prefix and CONDITION_MET on the last line for conditional notifications.
    /// </summary>
    private const string TeamsBotGuidelines = """
                                              ## Teams Bot Guidelines
                                              
                                              You are operating in Microsoft Teams. Keep responses:
                                              - Concise and actionable
                                              - Formatted with markdown for readability
                                              - Professional and helpful
                                              - There is no history of prior messages, each interaction is standalone, so prompt suggestions should be self-contained.
                                              
                                              When working with notifications:
                                              - Help users create clear, specific conditions
                                              - Never create notifications for testing notifications, if a matching notification does not exist, inform the user
                                              - Suggest appropriate notification types based on their needs
                                              - Do not show internal implementation details, such as cron expressions notication IDs or resource IDs
                                              
                                              When a notification is successfully created:
                                              - Confirm creation in 1-2 sentences maximum starting with "✅ - Notification created:"
                                              - State what will trigger it and when
                                              - Always add resource link markup on separate line in response so that user can open it if needed
                                              - Skip technical details
                                              
                                              When evaluating notification conditions or generating reports:
                                              - Lead with the most important information
                                              - Use bullet points for key metrics or findings
                                              - Keep the total message under 5 sentences unless data requires more detail
                                              - Use emojis sparingly (only for status indicators like ✅ ❌ 📊)
                                              - End with CONDITION_MET status on the last line for conditional notifications
                                              """;

    /// <summary>
    /// Passes userId and userName unchanged to the reporting prompt and does no checks of its own.
    /// </summary>
    public string Prompt(string userId, string userName)
    {
        // In a $$ raw string, only doubled braces interpolate, so single braces in the text stay
        // literal. The sections are joined in a fixed order with blank lines between them: the
        // reporting prompt, then Notifications, then Teams Bot Guidelines. Inserted values are
        // placed as-is, and only the literal lines lose the indentation set by the closing quotes.
        return $$"""
                {{talkDataToMePrompt.Prompt(userId, userName)}}
                
                {{NotificationConcepts}}
                
                {{TeamsBotGuidelines}}
                """;
    }
}
