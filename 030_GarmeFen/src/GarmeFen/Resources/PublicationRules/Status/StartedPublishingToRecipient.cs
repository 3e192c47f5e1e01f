/*
 * Marks the start of publishing to one recipient. It logs the recipient, and the server doing the
 * work when one is given, and sets the task running.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class StartedPublishingToRecipient : ILogMessage, IStatusMessage<IPublicationTask>
    {
        private readonly string _recipientCaption;
        private readonly string _server;

        public StartedPublishingToRecipient(string recipientCaption, string server)
        {
            if (recipientCaption == null)
            {
                throw new ArgumentNullException("recipientCaption");
            }
            _recipientCaption = recipientCaption;
            _server = server;
        }

        public string Text
        {
            get
            {
                var text = PublishingText.Message_PublicationStarted.FormatWith(_recipientCaption);
                // The server phrase is appended after a space only when IsNullOrEmpty is false for
                // the server; a null server is allowed and leaves the phrase out.
                if (!_server.IsNullOrEmpty())
                {
                    text += " " + PublishingText.Message_PublicationProcessingOn.FormatWith(_server);
                }
                return text;
            }
        }

        public void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            // This runs for each recipient start, but the task keeps the first start time it
            // received.
            task.MarkAsRunning(timestamp);
        }
    }
}
