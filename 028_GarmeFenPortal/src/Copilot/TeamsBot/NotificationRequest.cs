using System.Collections.Generic;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// The body <see cref="TeamsAiNotificationSender"/> posts (as JSON) to a Teams bot host's <c>/Notification</c>: the
    /// conversation and user to post into, and the texts and images to post, as the copilot's bot replies carry them.
    /// </summary>
    public record NotificationRequest(string ConversationId, string UserId, IReadOnlyList<string> Messages, IReadOnlyList<CopilotImageAttachment> ImageAttachments);
}
