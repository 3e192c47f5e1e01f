/*
 * Represents one queued email delivery of a publication to a resolved recipient. BuildEmail
 * assembles the email from the evaluated rich-text body followed by publication and trigger text,
 * plus generated attachments, the recipient's address, the publication subject and a from address.
 * The class also supplies the caption used in status messages, a test variant that redirects the
 * email, and a log snapshot. The parameterless constructor serves XML serialization.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Text;
using System.Linq;
using System.Xml.Serialization;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedEmailPublication : QueuedPublication {
        public QueuedEmailPublication(PublicationCommonData commonData, FinalRecipient recipient) : base(commonData, recipient) {
        }

        public override string DestinationCaption(IResourcePathFactory resourcePathFactory) {
            return PublishingText.Message_EmailedToRecipient.FormatWith(Recipient.EmailRecipientCaption);
        }

        public override IQueuedPublication ForTestPublication(string testUserEmail) {
            return new QueuedTestEmailPublication(CommonData, Recipient, testUserEmail);
        }

        /// <summary>
        /// Virtual so that QueuedTestEmailPublication can take the built email and redirect it.
        /// </summary>
        public virtual ContentBasedEmailInfo BuildEmail(IPublicationAttachmentGenerator publicationAttachmentGenerator, IResourcePathFactory resourcePathFactory, IRichTextEvaluatorFactory richTextEvaluatorFactory, PublicationRuleFromAddress publicationRuleFromAddress) {
            var message                 = Message(richTextEvaluatorFactory, resourcePathFactory);
            var attachments             = GenerateAttachments(publicationAttachmentGenerator).ToList();
            // The publication's own FromAddress goes through NullIfEmpty and is used when that
            // gives a non-null value; otherwise the rule-wide default is used.
            var publicationFromAddress  = FromAddress.NullIfEmpty() ?? publicationRuleFromAddress;

            // PublicationMessage is read again here for its inline images, so Filtered runs a
            // second time after MessageBody has already used it.
            return new ContentBasedEmailInfo(EmailAddress, Subject, message, publicationFromAddress, attachments, PublicationMessage.InlineImages);
        }

        private string FromAddress => CommonData.Publication.FromAddress;
        private string EmailAddress => Recipient.EmailAddress;
        /// <summary>
        /// A missing subject yields null rather than throwing.
        /// </summary>
        private string Subject => CommonData.Publication.Subject?.Value;

        private string Message(IRichTextEvaluatorFactory evaluatorFactory, IResourcePathFactory resourcePathFactory) {
            // The concatenation order sets the layout: message body, then the publication path
            // text, then the trigger description.
            return MessageBody(evaluatorFactory) + PublicationInformation(resourcePathFactory) + TriggeringInformation();
        }

        private string MessageBody(IRichTextEvaluatorFactory evaluatorFactory) {
            // embedImages: true has the evaluator embed images while producing the body.
            // BuildEmail hands the message's inline images to the email separately.
            return evaluatorFactory.Create(PublicationMessage, CommonData.Publication, embedImages: true).Evaluate();
        }

        private RichTextObject PublicationMessage => Filtered(CommonData.Publication.Message.ResourceForWrite);

        private string PublicationInformation(IResourcePathFactory resourcePathFactory) {
            return PublishingText.Message_PublicationInfo.FormatWith(PublicationPath(resourcePathFactory));
        }

        private string TriggeringInformation() {
            return PublishingText.Message_TriggeredBy.FormatWith(CommonData.Trigger.Description);
        }

        [ForXmlSerializationOnly]
        public QueuedEmailPublication() {
        }

        /// <summary>
        /// Not serialized; each read builds a new snapshot from the current common data and
        /// recipient.
        /// </summary>
        [XmlIgnore]
        public override IWorkItemLogInfo LogInfo => new QueuedEmailPublicationLogInfo {
            TaskId = TaskId,
            ConflictId = ConflictId,

            PublicationId = CommonData.Publication.Id,
            PublicationName = CommonData.Publication.Name.DefaultCultureValue,
            PublicationIsPersisted = CommonData.Publication.IsPersisted,

            TriggerCaptions = TriggerCaptions,

            FromAddress = FromAddress,
            EmailAddress = EmailAddress,
            Attempts = Attempts,
        };
    }
}
