/*
 * Sends portal emails through SendGrid, either with caller-supplied HTML or with a SendGrid
 * template found by code and brand. Both paths follow the same steps: return early when only the
 * sending address is addressed, build a message from the configured from-address and the
 * application name, add inline images and attachments, set To and Cc, and let the helper validate
 * and log before the HTTP call. Distribute lets exceptions reach the caller, while DistributeSafe
 * logs them and returns false. A true result means sent, blocked, or nothing to send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using SendGrid;
using SendGrid.Helpers.Mail;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Admin.Email;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance(As = new[] {typeof(ISendGridEmailDistributor)})]
    public class SendGridEmailDistributor : ISendGridEmailDistributor
    {
        private readonly IEmailDistributorHelper _helper;
        private readonly ILogger _logger;
        private readonly ISendGridClientWrapper _sendGridClientWrapper;
        private readonly IHtmlToPlainTextConverter _htmlToPlainTextConverter;
        private readonly IBrandingParameters _brandingParameters;
        private readonly ISendGridEmailTemplateProvider _emailTemplateProvider;
        // The address every email is sent from; it is removed from To and Cc, and compared with
        // the caller's From to decide whether a reply-to is needed.
        private readonly PublicationRuleFromAddress _sendFrom;

        public SendGridEmailDistributor(IEmailDistributorHelper helper, ILogger logger,
            ISendGridClientWrapper sendGridClientWrapper, IHtmlToPlainTextConverter htmlToPlainTextConverter,
            IBrandingParameters brandingParameters, ISendGridEmailTemplateProvider emailTemplateProvider, PublicationRuleFromAddress sendFrom)
        {
            _helper = helper;
            _logger = logger;
            _sendGridClientWrapper = sendGridClientWrapper;
            _htmlToPlainTextConverter = htmlToPlainTextConverter;
            _brandingParameters = brandingParameters;
            _emailTemplateProvider = emailTemplateProvider;
            _sendFrom = sendFrom;
        }

        public Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            return Email(distributionInfo, cancellationToken);
        }

        async public Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            try
            {
                return await Email(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.ForContext("Subject", distributionInfo.Subject)
                    .ForContext("EmailAddress", distributionInfo.To, true)
                    .Warning(e, "Failed to distribute email using SendGrid");
                return false;
            }
        }

        public Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            return EmailWithTemplate(distributionInfo, cancellationToken);
        }

        async public Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            try
            {
                return await EmailWithTemplate(distributionInfo, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.ForContext("TemplateCode", distributionInfo.TemplateCode)
                    .ForContext("EmailAddress", distributionInfo.To, true)
                    .Warning(e, "Failed to distribute email using SendGrid");
                return false;
            }
        }

        async private Task<bool> Email(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            // When To and Cc together hold nothing but the sending address, the call reports
            // success without contacting SendGrid.
            if (!AnyValidRecipients(distributionInfo))
            {
                return true;
            }
            // Reply-To is set only when the caller's From differs from the sending address, so
            // replies go to the caller. An empty subject falls back to the localized no-subject
            // text, and an empty plain-text conversion falls back to a single space.
            var email = new SendGridMessage
            {
                From = new EmailAddress(
                    _sendFrom,
                    _brandingParameters.ApplicationName),
                ReplyTo = distributionInfo.From == _sendFrom
                    ? null
                    : new EmailAddress(distributionInfo.From),
                Subject = distributionInfo.Subject.NullIfEmpty() ?? EmailText.Subject_NoSubject,
                HtmlContent = distributionInfo.MessageHtml,
                PlainTextContent =
                    _htmlToPlainTextConverter.GetPlainText(distributionInfo.MessageHtml).NullIfEmpty() ?? " "
            };
            LinkImages(distributionInfo.Images, email);
            AddAttachments(distributionInfo.Attachments, email);
            AssignAddresses(email, distributionInfo);

            // Validation runs on the fully built message; when it blocks, the || short-circuits,
            // SendEmail is never called and true is returned, so a blocked email counts as
            // handled, not failed.
            return !_helper.ValidateAndLogEmail(distributionInfo)
                   || await SendEmail(email, distributionInfo, cancellationToken).ConfigureAwait(false);
        }

        private void AssignAddresses(SendGridMessage email, EmailInfo distributionInfo)
        {
            // Except removes the sending address and any repeated address within each list.
            // Example: To {me, a}, Cc {a, b}, where me is the sending address, gives To a, logs a
            // as a duplicate, and puts only b in Cc; an empty To list promotes every Cc address to
            // To.
            var toEmails = distributionInfo.To.Except(new[] {_sendFrom.Value}).ToList();
            var ccEmails = distributionInfo.Cc.Except(new[] {_sendFrom.Value}).ToList();
            if (toEmails.None())
            {
                ccEmails.ForEach(cc => email.AddTo(new EmailAddress(cc)));
                return;
            }
            toEmails.ForEach(to => email.AddTo(new EmailAddress(to)));
            var duplicateEmails = toEmails.Intersect(ccEmails).ToList();
            if (duplicateEmails.Any())
            {
                _logger.ForContext("Emails", duplicateEmails)
                    .Information("Duplicate To addresses found in CC");
            }

            ccEmails.Except(toEmails).ForEach(cc => email.AddCc(new EmailAddress(cc)));
        }

        async private Task<bool> SendEmail(SendGridMessage email, EmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            var response = await _sendGridClientWrapper.SendEmailAsync(email, cancellationToken).ConfigureAwait(false);
            // A 413 response becomes a LocalizedException carrying an English message plus a
            // localized one; any other non-202 status is only logged and returns false.
            if (response.StatusCode == System.Net.HttpStatusCode.RequestEntityTooLarge)
            {
                throw new LocalizedException("Failed to send email: email is too large (total size of emails is limited to 30MB).",
                    BuildEmailTooLargeErrorMessage(distributionInfo, "30MB"));
            }
            if (response.StatusCode != System.Net.HttpStatusCode.Accepted)
            {
                // The error body goes through the HTML converter so the log holds readable text
                // instead of markup.
                var responseBody = await response.Body.ReadAsStringAsync().ConfigureAwait(false);
                var message = _htmlToPlainTextConverter.GetPlainText(responseBody);
                _logger.Warning("Failed to send email to SendGrid with response: {Response}", message);
                return false;
            }

            return true;
        }

        private static string BuildEmailTooLargeErrorMessage(EmailInfo distributionInfo, string sendGridEmailSizeLimit)
        {
            var recipients = distributionInfo.To.Join(", ");
            // The localized text depends on the concrete type: content emails name the subject,
            // template emails the template code, and any other EmailInfo subtype throws
            // ArgumentOutOfRangeException. Only To addresses are listed.
            return distributionInfo switch
            {
                ContentBasedEmailInfo contentInfo => string.Format(HelperText.Error_ContentEmailTooLarge, 
                    recipients, contentInfo.Subject, sendGridEmailSizeLimit),
                TemplateBasedEmailInfo templateInfo => string.Format(HelperText.Error_TemplateEmailTooLarge, 
                    recipients, templateInfo.TemplateCode, sendGridEmailSizeLimit),
                _ => throw new ArgumentOutOfRangeException(nameof(distributionInfo))
            };
        }

        async private Task<bool> EmailWithTemplate(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
        {
            if (!AnyValidRecipients(distributionInfo))
            {
                return true;
            }
            // The template lookup happens before ValidateAndLogEmail, so a missing template throws
            // even for an email that would be blocked.
            var email = await BuildEmailFromTemplate(distributionInfo.TemplateCode, _brandingParameters.BrandId, 
                distributionInfo.From, cancellationToken).ConfigureAwait(false);
            AssignAddresses(email, distributionInfo);
            if (distributionInfo.TemplateData != null)
            {
                email.SetTemplateData(distributionInfo.TemplateData);
            }
            LinkImages(distributionInfo.Images, email);
            AddAttachments(distributionInfo.Attachments, email);

            return !_helper.ValidateAndLogEmail(distributionInfo)
                   || await SendEmail(email, distributionInfo, cancellationToken).ConfigureAwait(false);
        }

        private bool AnyValidRecipients(EmailInfo distributionInfo)
        {
            // Example: To {me} and empty Cc, where me is the sending address, yields nothing and
            // the caller returns early; empty To with Cc {x} still counts as valid.
            return distributionInfo.To.Concat(distributionInfo.Cc).Except(new[] {_sendFrom.Value}).Any();
        }

        async private Task<SendGridMessage> BuildEmailFromTemplate(string templateCode, string brandId, string from, CancellationToken cancellationToken)
        {
            // OrThrow raises EmailTemplateNotFoundException with both the code and the brand when
            // the lookup finds nothing.
            var template = (await _emailTemplateProvider.FindTemplate(templateCode, brandId, cancellationToken).ConfigureAwait(false))
                .OrThrow(new EmailTemplateNotFoundException(templateCode, brandId));
            // The template supplies the body, so only sender, reply-to and TemplateId are set
            // here, with reply-to following the same rule as the content path.
            return new SendGridMessage
            {
                From = new EmailAddress(
                    _sendFrom,
                    _brandingParameters.ApplicationName),
                ReplyTo = from ==  _sendFrom
                    ? null
                    : new EmailAddress(from),
                TemplateId = template.Id
            };
        }

        private static void AddAttachments(IReadOnlyCollection<IFile> attachments, SendGridMessage email)
        {
            // Attachment bytes are Base64-encoded as the SendGrid API expects; a null collection
            // adds nothing.
            attachments?.ForEach(attachment => email.AddAttachment(new SendGrid.Helpers.Mail.Attachment
            {
                Filename = attachment.FileName,
                Content = Convert.ToBase64String(attachment.Data),
                Type = attachment.MimeType
            }));
        }

        private static void LinkImages(IEnumerable<IBlob> images, SendGridMessage email)
        {
            // Each image becomes an inline attachment whose content ID is its Id in hex, so HTML
            // can refer to it as cid:<hex id>; the same hex string serves as the file name.
            images?.ForEach(image => email.AddAttachment(image.Id.ToHexString(),
                Convert.ToBase64String(image.BinaryData), image.MimeType, "inline", image.Id.ToHexString()));
        }
    }
}
