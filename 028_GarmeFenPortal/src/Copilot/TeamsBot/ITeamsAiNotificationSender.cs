using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// Sends the text messages and images to one user and conversation through a Teams bot.
    /// </summary>
    public interface ITeamsAiNotificationSender
    {
        Task SendNotification(TeamsBotEnvironment botEnvironment, string conversationId, string userId, IReadOnlyList<string> messages, IReadOnlyList<CopilotImageAttachment> imageAttachments, CancellationToken cancellationToken);

        /// <summary>
        /// Sends an evaluated Teams notification's messages and images to its conversation, through the bot the
        /// conversation came in by (TeamsAiNotificationSchedulerService, TeamsAiNotificationCopilotTool).
        /// </summary>
        Task SendNotification(TeamsAiNotification notification, NotificationEvaluationResult result, CancellationToken cancellationToken);
    }
}
