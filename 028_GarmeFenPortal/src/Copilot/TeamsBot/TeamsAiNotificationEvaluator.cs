/*
 * Asks the copilot agent, working in a context built for the notification's owner, whether a
 * user-defined condition on a monitored resource holds, and turns the reply into a
 * NotificationEvaluationResult. Evaluate first checks that the user and the resource still exist.
 * It then builds a prompt with BuildEvaluationPrompt, runs one agent turn with capabilities made
 * for the AiTeamsBotNotification mode, and reads the answer. For non-periodic notifications the
 * prompt asks the agent to end with a CONDITION_MET marker, which DetermineIfConditionMet reads
 * and RemoveConditionMetLine strips before the text is returned. Exceptions in the body are
 * reported through the result's error text, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Http;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// Evaluates AI notification conditions using the copilot agent.
    /// </summary>
    [SingleInstance(As = [typeof(ITeamsAiNotificationEvaluator)])]
    public class TeamsAiNotificationEvaluator : ITeamsAiNotificationEvaluator
    {
        /// <summary>
        /// These are set once by the constructor, and the class is registered as a single instance,
        /// so every call to Evaluate uses these same objects.
        /// </summary>
        private readonly ICopilotAgent copilotAgent;
        private readonly IAgentCapabilitiesGenerator agentCapabilitiesGenerator;
        private readonly IDirectoryAccess directoryAccess;
        private readonly IResourceProvider resourceProvider;

        public TeamsAiNotificationEvaluator(
            ICopilotAgent copilotAgent,
            IAgentCapabilitiesGenerator agentCapabilitiesGenerator,
            IDirectoryAccess directoryAccess,
            IResourceProvider resourceProvider)
        {
            this.copilotAgent = copilotAgent;
            this.agentCapabilitiesGenerator = agentCapabilitiesGenerator;
            this.directoryAccess = directoryAccess;
            this.resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Evaluates the notification condition using the copilot agent with the monitored resource in context.
        /// </summary>
        /// <param name="notification">The notification to evaluate</param>
        /// <returns>Evaluation result including notification flag, messages, and any errors</returns>
        public async Task<NotificationEvaluationResult> Evaluate(
            TeamsAiNotification notification,
            CancellationToken cancellationToken)
        {
            try
            {
                // Check if user still exists in directory
                var pelvazoUser = await this.directoryAccess.GetPelvazoUser(notification.UserId, cancellationToken).ConfigureAwait(false);
                // A missing user gives a not-met result with an error but without
                // ImmediatelyDisable, unlike the missing-resource case below.
                if (pelvazoUser == null)
                {
                    return new NotificationEvaluationResult(
                        false,
                        Array.Empty<string>(),
                        Array.Empty<CopilotImageAttachment>(),
                        $"User '{notification.UserId}' no longer exists in the directory. This notification will be automatically disabled if the user is not found consistently.");
                }

                // These are declared before the using block because botResponse is read after the
                // context has been disposed.
                AgentCapabilities capabilities;
                CopilotBotResponse botResponse;
                
                // The resource check, capability creation and agent turn all run inside a
                // FakeNonOrgHttpContext built from the looked-up user, which is disposed when the
                // block ends.
                using (new FakeNonOrgHttpContext(pelvazoUser))
                {
                    // Check if resource still exists
                    if (!this.resourceProvider.ResourceExists(notification.MonitorResourceId))
                    {
                        // Of all the results Evaluate returns, only this missing-resource case
                        // sets ImmediatelyDisable.
                        return new NotificationEvaluationResult(
                            false,
                            Array.Empty<string>(),
                            Array.Empty<CopilotImageAttachment>(),
                            $"Resource '{notification.MonitorResourceId}' no longer exists. This notification will be automatically disabled.",
                            ImmediatelyDisable: true);
                    }
                    
                    // Build the evaluation prompt
                    var evaluationPrompt = this.BuildEvaluationPrompt(notification);

                    // Create agent capabilities for notification context
                    capabilities = await this.agentCapabilitiesGenerator.Create(
                        pelvazoUser,
                        CopilotMode.AiTeamsBotNotification,
                        [CopilotContextType.Resource],
                        Array.Empty<string>(),
                        viewState: null,
                        contextResourceId: null,
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                    // Create message with resource context
                    var messages = new[]
                    {
                        new Message(GarmeFen.Core.Copilot.Role.User, new [] { new TextContent { Text = evaluationPrompt } })
                    };

                    // Execute the copilot turn to evaluate the condition
                    var result = await this.copilotAgent.TakeTurn(
                        messages,
                        capabilities,
                        cancellationToken).ConfigureAwait(false);

                    // This converts the raw turn result into the messages and image attachments
                    // that are used below.
                    botResponse = CopilotBot.ToCopilotBotResponse(result);
                }
                
                // For periodic notifications, always send (don't evaluate condition)
                // For other types, check if condition is met
                var isConditionMet = notification.EventType == NotificationEventType.Periodic
                    || this.DetermineIfConditionMet(botResponse.Messages.Last());
                
                // Remove the CONDITION_MET line from messages
                var cleanedMessages = this.RemoveConditionMetLine(botResponse.Messages);
                
                // For Periodic notifications the condition counts as met and the last message is
                // never inspected; for other types only the last message decides. Example: a last
                // message of "Disk is 95% full.\nCONDITION_MET: true" gives true and comes back as
                // "Disk is 95% full.".
                return new NotificationEvaluationResult(
                    isConditionMet,
                    cleanedMessages,
                    botResponse.ImageAttachments);
            }
            catch (Exception e)
            {
                // Any exception from the lookups, the capability creation, the agent turn or the
                // parsing, cancellation included, ends here as a not-met result whose error is the
                // exception message.
                return new NotificationEvaluationResult(
                    false,
                    Array.Empty<string>(),
                    Array.Empty<CopilotImageAttachment>(),
                    e.Message);
            }
        }

        /// <summary>
        /// The Periodic prompt asks for a report with no marker. Other types must end with
        /// 'CONDITION_MET: true' or 'CONDITION_MET: false', which DetermineIfConditionMet relies
        /// on. Both prompts embed ConditionPrompt and MonitorResourceId as given.
        /// </summary>
        private string BuildEvaluationPrompt(TeamsAiNotification notification)
        {
            // Different prompts for Periodic vs other notification types
            if (notification.EventType == NotificationEventType.Periodic)
            {
                return $@"Generate a notification report based on the following request: {notification.ConditionPrompt}

Use the resource with ID: {notification.MonitorResourceId}

Format your response as a notification message:
- Start with '🔔 - Notification:' followed by a brief subject line
- Keep the message SHORT (2-3 sentences maximum)
- Focus on key metrics or information only
- Use simple, non-technical language
- Avoid technical jargon, IDs, or implementation details
- Always add resource link markup so that user can open it directly from the notification";
            }
            else
            {
                return $@"Evaluate if the following condition is currently met: {notification.ConditionPrompt}

Check the resource with ID: {notification.MonitorResourceId}

Format your response as a notification message:
- If condition IS met: Start with '🔔 - Notification :' followed by what happened
- If condition is NOT met: Start with a brief status message (no emoji needed)
- Keep the message SHORT (2-3 sentences maximum)
- Use simple, non-technical language
- Avoid technical jargon, IDs, or implementation details
- Always add resource link markup so that user can open it directly from the notification
- End with 'CONDITION_MET: true' or 'CONDITION_MET: false' on the last line";
            }
        }

        /// <summary>
        /// The marker is matched anywhere in the text and in any letter case, but with exactly one
        /// space after the colon. So "condition_met: TRUE" counts as met, while
        /// "CONDITION_MET:true" does not. Null or blank text is never met.
        /// </summary>
        private bool DetermineIfConditionMet(string responseText)
        {
            if (string.IsNullOrWhiteSpace(responseText))
                return false;
            
            // Check for explicit CONDITION_MET marker
            return responseText.IndexOf("CONDITION_MET: true", StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        private IReadOnlyList<string> RemoveConditionMetLine(IReadOnlyList<string> messages)
        {
            // An empty list is returned unchanged, so Last and Take below always have at least one
            // message to work on.
            if (messages.Count == 0)
                return messages;
            
            // Remove CONDITION_MET line from the last message
            var lastMessage = messages.Last();
            // Every marker in the last message is removed, together with the line breaks and
            // whitespace around it and any spacing after the colon; trailing whitespace is then
            // trimmed. Earlier messages are kept as they are. Example: "All
            // good.\r\nCONDITION_MET: false\r\n" becomes "All good.".
            var cleanedLastMessage = Regex.Replace(
                lastMessage,
                @"(\r?\n)*\s*CONDITION_MET:\s*(true|false)\s*(\r?\n)*",
                "",
                RegexOptions.IgnoreCase)
                .TrimEnd();
            
            // Return all messages except last, plus cleaned last message
            return messages.Take(messages.Count - 1).Append(cleanedLastMessage).ToList();
        }
    }
}
