/*
 * Records a successful publication to one recipient. The text names the destination, and the
 * inherited UpdateStatus counts it as a completion without flagging any failure.
 */
using System;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class FinishedPublishingToRecipient : PublicationCompletionMessage
    {
        private readonly string _destinationCaption;

        public FinishedPublishingToRecipient(string destinationCaption)
        {
            if (destinationCaption == null)
            {
                throw new ArgumentNullException("destinationCaption");
            }
            _destinationCaption = destinationCaption;
        }

        public override string Text => PublishingText.Message_PublicationSucceeded.FormatWith(_destinationCaption);
    }
}
