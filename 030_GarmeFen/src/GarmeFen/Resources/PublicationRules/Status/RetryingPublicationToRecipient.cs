/*
 * A log message for one retry of a publication to a recipient.
 */
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class RetryingPublicationToRecipient : ILogMessage
    {
        private int _attempt;
        private int _maxRetries;

        public RetryingPublicationToRecipient(int attempt, int maxRetries)
        {
            _attempt = attempt;
            _maxRetries = maxRetries;
        }

        /// <summary>
        /// The second value shown is maxRetries plus one, so attempt 2 with 3 retries formats 2 and
        /// 4.
        /// </summary>
        public string Text => PublishingText.Message_RetryingPublication.FormatWith(_attempt, _maxRetries + 1);
    }
}
