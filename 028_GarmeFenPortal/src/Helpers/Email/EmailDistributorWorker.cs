/*
 * Sends one email to each final recipient as a background action. The message and the resource
 * attachment are built for each recipient under an attachment context, using that recipient's
 * cultures and the sender's security. The sends run concurrently through Task.WhenAll. If a
 * recipient fails, the sender gets a notification with the error text attached. Anything that
 * escapes the whole batch is logged by Run and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Portal.Helpers.PublicationRules;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers.Email
{

  public class EmailDistributorWorker(
    IResourceAttachmentDispatcher attachmentDispatcherCreator, 
    IRichTextEvaluatorFactory evaluatorFactory, 
    IEmailDistributor emailDistributor,
    Serilog.ILogger log, PublicationRuleFromAddress publicationRuleFromAddress)
    : IBackgroundAction<EmailDistributorWorkerConfig>
  {
    public async Task Run(EmailDistributorWorkerConfig config)
    {
      try
      {
        // Runs with CancellationToken.None, so the batch cannot be cancelled once it has started.
        await GenerateEmails(config.Recipients, config.From, config.Subject, config.Message, config.ResourceReference, config.FileFormat, CancellationToken.None).ConfigureAwait(false);
      }
      catch (Exception e)
      {
        // This catches failures before the per-recipient work begins, such as reading the
        // resource, and any exception thrown while a failure notification is being sent.
        log.Error(e, "Error emailing {Subject} from {FromUser}", config.Subject, config.From);
      }
    }

    private Task GenerateEmails(
      IReadOnlyCollection<FinalRecipient> recipients,
      User from, 
      string subject,
      RichTextObject message,
      IResourceReference resourceReference,
      FileFormat fileFormat,
      CancellationToken cancellationToken)
    {
      // The resource is read once and shared by every recipient; its organization keys the culture
      // lookup and the context.
      Resource attachmentResource = resourceReference.ResourceForRead;
      Organization organization = attachmentResource.Organization;

      // Each async lambda runs synchronously until its first await, so one recipient's using block
      // ends before the next lambda starts; only the sends overlap.
      return Task.WhenAll(recipients.Select(async recipient =>
      {
        try
        {
          CultureSet cultureSet = RecipientCultures(recipient.User, from, organization.TypedId);

          ContentBasedEmailInfo distributionInfo;
          // The attachment and the message are made under the attachment context (the sender's security, the
          // recipient's cultures); the context is process-wide, so it ends before the first await.
          using (AttachmentGenerationContext.BuildContext(cultureSet, from, from, recipient.Caption, organization))
          {
            // The generator is chosen for the sender, so every recipient gets content that the
            // sender is allowed to read.
            IFile attachment = attachmentDispatcherCreator.GetGenerator(attachmentResource, fileFormat, from).Create(attachmentResource);

            string resolvedContent = evaluatorFactory.Create(message, attachmentResource, embedImages: true).Evaluate();

            // A null attachment becomes an empty list, which sends the email with no attachment.
            // The sender's active email is used as the From address.
            distributionInfo = new ContentBasedEmailInfo(recipient.EmailAddress, subject, resolvedContent, from.ActiveEmail, attachment == null ? [] : [attachment], message.InlineImages);
          }

          // Only a thrown exception leads to a failure notification; a false result from
          // DistributeSafe does not.
          await emailDistributor.DistributeSafe(distributionInfo, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
          // Each recipient that fails produces its own notification. For example, with three
          // recipients and one failure, the sender gets exactly one notification.
          await SendFailureNotification(from, recipient.EmailAddress, subject, e.GetTextVerbose(), cancellationToken).ConfigureAwait(false);
        }
      }));
    }

    /// <summary>
    /// The notification is sent from and to the same system address; the verbose error text travels
    /// as a text attachment.
    /// </summary>
    private Task SendFailureNotification(User from, string to, string subject, string failureDetails, CancellationToken cancellationToken)
    {
      string emailSubject = EmailText.Subject_DistributionFailedForRecipient.FormatLocal(EmailText.Subject_ErrorPrefix, subject, to);
      string emailMessage = EmailText.Message_DistributionFailureDetails.FormatLocal(subject, to, EmailText.Message_TechnicalDetailsAttached);

      TextFile attachment = TextFile.TextAttachmentFromString(failureDetails, to);

      // If the sender has no active email address, the configured publication-rule From address is
      // used instead.
      string systemEmailAddress = from.ActiveEmail.NullIfEmpty() ?? (string)publicationRuleFromAddress;

      ContentBasedEmailInfo distributionInfo = new ContentBasedEmailInfo(systemEmailAddress, emailSubject, emailMessage, systemEmailAddress, [attachment]);

      return emailDistributor.DistributeSafe(distributionInfo, cancellationToken);
    }

    /// <summary>
    /// The content, formatting and cube cultures are each resolved for the recipient, relative to
    /// the sender and the organization.
    /// </summary>
    private static CultureSet RecipientCultures(SecurityPrincipal recipient, SecurityPrincipal from, OrganizationId organizationId)
    {
      return new CultureSet
      {
        Content = recipient.GetContentCulture(from, organizationId),
        Formatting = recipient.GetFormatCulture(from, organizationId),
        Cube = recipient.GetCubeCulture(from, organizationId)
      };
    }
  }
}
