/*
 * Turns a queued publication aimed at a Slack channel into a SlackMessage. The channel comes from
 * the recipient, the title from the publication subject, the body from evaluating the
 * publication's rich-text message, and the attachments from the supplied generator. LogInfo
 * gathers identifiers, attempts and the channel for logging. ForTestPublication swaps in a test
 * variant that carries a test user's email.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Text;
using System;
using System.Linq;

#nullable enable

namespace GarmeFen.Resources.PublicationRules
{
  public class QueuedSlackPublication : QueuedPublication
  {
    /// <summary>
    /// Null when the publication has no subject, so the built message then has a null Title.
    /// </summary>
    private string? Title => this.CommonData.Publication.Subject?.Value;

    [ForXmlSerializationOnly]
    public QueuedSlackPublication()
    {
    }

    public QueuedSlackPublication(PublicationCommonData commonData, FinalRecipient recipient)
      : base(commonData, recipient)
    {
    }

    /// <summary>
    /// A new log object is built on every read, so it shows the current TaskId and Attempts.
    /// </summary>
    public override IWorkItemLogInfo LogInfo => (IWorkItemLogInfo) new QueuedSlackPublicationLogInfo()
    {
      TaskId = (Guid) this.TaskId,
      ConflictId = this.ConflictId,
      PublicationId = this.CommonData.Publication.Id,
      PublicationName = this.CommonData.Publication.Name.DefaultCultureValue,
      PublicationIsPersisted = this.CommonData.Publication.IsPersisted,
      TriggerCaptions = this.TriggerCaptions,
      Attempts = this.Attempts,
      Channel = this.Recipient.Channel
    };

    public override string DestinationCaption(IResourcePathFactory resourcePathFactory) => PublishingText.Label_PublishedToSlack.FormatWith((object) this.Recipient.Channel);

    public SlackMessage BuildSlackMessage(
      IPublicationAttachmentGenerator publicationAttachmentGenerator,
      IRichTextEvaluatorFactory richTextEvaluatorFactory)
    {
      return new SlackMessage()
      {
        Channel = this.Recipient.Channel,
        Title = this.Title,
        Comment = this.MessageBody(richTextEvaluatorFactory),
        Attachments = this.GenerateAttachments(publicationAttachmentGenerator).ToList<IFile>()
      };
    }

    private string MessageBody(IRichTextEvaluatorFactory evaluatorFactory)
    {
      PublicationRule publication = this.CommonData.Publication;
      return evaluatorFactory.Create(this.PublicationMessage, publication, true, 0, false).Evaluate();
    }

    private RichTextObject PublicationMessage => Filtered<RichTextObject>(this.CommonData.Publication.Message.ResourceForWrite);

    /// <summary>
    /// The test variant reuses the same common data and recipient and only adds the test user's
    /// email.
    /// </summary>
    public override IQueuedPublication ForTestPublication(string testUserEmail) => new QueuedTestSlackPublication(this.CommonData, this.Recipient, testUserEmail);
  }
}
