using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Helpers.Email
{
  /// <summary>
  /// Registered as a single instance, so it holds no per-message state; an SmtpClient is created
  /// for each send.
  /// </summary>
  [SingleInstanceAttribute(As = new[] { typeof(ISmtpEmailDistributor)})]
  public class SmtpEmailDistributor : ISmtpEmailDistributor
  {
    private readonly SmtpAuthenticationUserName _smtpAuthenticationUserName;
    private readonly SmtpAuthenticationUserPassword _smtpAuthenticationUserPassword;
    private readonly SmtpEnableSsl _smtpEnableSsl;
    private readonly SmtpServerIP _smtpServerIP;
    private readonly SmtpPort _smtpPort;
    private readonly IEmailDistributorHelper _helper;
    private readonly Serilog.ILogger _log;
    private readonly IHtmlToPlainTextConverter _htmlToPlainTextConverter;
    private readonly IEmailContentProvider _emailContentProvider;
    private readonly IBrandingParameters _brandingParameters;

    public SmtpEmailDistributor(
      SmtpAuthenticationUserName smtpAuthenticationUserName,
      SmtpAuthenticationUserPassword smtpAuthenticationUserPassword,
      SmtpEnableSsl smtpEnableSsl,
      SmtpServerIP smtpServerIP,
      SmtpPort smtpPort,
      IEmailDistributorHelper helper,
      Serilog.ILogger logger,
      IHtmlToPlainTextConverter htmlToPlainTextConverter,
      IEmailContentProvider emailContentProvider,
      IBrandingParameters brandingParameters)
    {
      _smtpAuthenticationUserName = smtpAuthenticationUserName;
      _smtpAuthenticationUserPassword = smtpAuthenticationUserPassword;
      _smtpEnableSsl = smtpEnableSsl;
      _smtpServerIP = smtpServerIP;
      _smtpPort = smtpPort;
      _helper = helper;
      _log = logger;
      _htmlToPlainTextConverter = htmlToPlainTextConverter;
      _emailContentProvider = emailContentProvider;
      _brandingParameters = brandingParameters;
    }

    public Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      // This is somewhat of a hack to dispatch this onto the ThreadPool so that updates to SignalR can be processed as that
      // requires the UI thread.  That occurs when the cache is loaded from the UI and is not available to complete the distribution
      // Ideally we raise an event, however the event handlers are synchronous and will lock up the UI if this is bundled into the same
      // Work item.  SIGH
      return Task.Run(async () => await Email(distributionInfo, cancellationToken).ConfigureAwait(false), cancellationToken);
    }

    // Never faults for send errors: an exception is logged as a warning and surfaces as false.
    public Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      // This is somewhat of a hack to dispatch this onto the ThreadPool so that updates to SignalR can be processed as that
      // requires the UI thread.  That occurs when the cache is loaded from the UI and is not available to complete the distribution
      // Ideally we raise an event, however the event handlers are synchronous and will lock up the UI if this is bundled into the same
      // Work item.  SIGH
      return Task.Run(async () =>
      {
        try
        {
          return await Email(distributionInfo, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
          _log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
        }

        return false;
      }, cancellationToken);
    }

    public Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      // This is somewhat of a hack to dispatch this onto the ThreadPool so that updates to SignalR can be processed as that
      // requires the UI thread.  That occurs when the cache is loaded from the UI and is not available to complete the distribution
      // Ideally we raise an event, however the event handlers are synchronous and will lock up the UI if this is bundled into the same
      // Work item.  SIGH
      return Task.Run(async () => await Email(distributionInfo, cancellationToken).ConfigureAwait(false), cancellationToken);
    }

    public Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      // This is somewhat of a hack to dispatch this onto the ThreadPool so that updates to SignalR can be processed as that
      // requires the UI thread.  That occurs when the cache is loaded from the UI and is not available to complete the distribution
      // Ideally we raise an event, however the event handlers are synchronous and will lock up the UI if this is bundled into the same
      // Work item.  SIGH
      return Task.Run(async () =>
      {
        try
        {
          return await Email(distributionInfo, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
          _log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
        }

        return false;
      }, cancellationToken);
    }

    private async ValueTask<bool> Email(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      // With no recipients nothing is built or sent, and the call counts as a success.
      if (!distributionInfo.AnyRecipients())
        return true;

      using MailMessage email = new();

      // MailAddress throws FormatException for a malformed address; that is not an SmtpException,
      // so SendMessage does not map it and it reaches the caller or the DistributeSafe catch.
      email.From = new MailAddress(distributionInfo.From);
      email.To.AddRange(distributionInfo.To.Select(to => new MailAddress(to)));
      email.CC.AddRange(distributionInfo.Cc.Select(cc => new MailAddress(cc)));
      email.Subject = distributionInfo.Subject;

      using AlternateView plainView = AlternateView.CreateAlternateViewFromString(_htmlToPlainTextConverter.GetPlainText(distributionInfo.MessageHtml), null, "text/plain");
      using AlternateView htmlView = AlternateView.CreateAlternateViewFromString(distributionInfo.MessageHtml, null, "text/html");
      // Images become linked resources of the HTML view so the HTML can reference them by content
      // id.
      LinkImageResources(htmlView, distributionInfo.Images);

      email.AlternateViews.Add(plainView);
      email.AlternateViews.Add(htmlView);

      if ( distributionInfo.Attachments is not null )
        email.Attachments.AddRange(distributionInfo.Attachments.Select(CreateAttachment));

      return await SendMessage(distributionInfo, email, cancellationToken).ConfigureAwait(false);
    }

    // Template subject and body are rendered for the current brand, then sent through the
    // content-based path.
    private ValueTask<bool> Email(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken)
    {
      string subject = _emailContentProvider.Subject(distributionInfo.TemplateCode, _brandingParameters.BrandId, distributionInfo.TemplateData);
      string html = _emailContentProvider.Content(distributionInfo.TemplateCode, _brandingParameters.BrandId, distributionInfo.TemplateData);

      ContentBasedEmailInfo contentBasedEmailInfo = new ContentBasedEmailInfo(distributionInfo.To, subject, html, distributionInfo.From, distributionInfo.Attachments, distributionInfo.Images, distributionInfo.Cc);

      return Email(contentBasedEmailInfo, cancellationToken);
    }

    private static Attachment CreateAttachment(IFile file)
    {
      // The stream is not disposed here; it is released when the MailMessage disposes its
      // attachments.
      Attachment attachment = new Attachment(new MemoryStream(file.Data), file.FileName, file.MimeType);
      return attachment;
    }

    private async ValueTask<bool> SendMessage(ContentBasedEmailInfo distributionInfo, MailMessage email, CancellationToken cancellationToken)
    {
      try
      {
        // When validation fails nothing is sent, yet true is still returned, so callers see no
        // difference from a successful send.
        if ( _helper.ValidateAndLogEmail(distributionInfo) )
          await SendMessage(email, cancellationToken).ConfigureAwait(false);

        return true;
      }
      catch (SmtpException smtpException)
      {
        // The inner exception picks the user-facing message: IndexOutOfRangeException is reported
        // as an oversized attachment, WebException as a connection failure, anything else as a
        // general send failure.
        switch ( smtpException.InnerException )
        {
          case IndexOutOfRangeException:
            _log.Error(smtpException, "Email {Subject} could not be sent to {@Recipients}.  See KB000250", distributionInfo.Subject, distributionInfo.To);
            throw new LocalizedException("Failed to send email: attachment is too large.", HelperText.Error_EmailSendFailed.FormatWith(distributionInfo.To, distributionInfo.Subject));
          case WebException:
            _log.Warning(smtpException, "An error occurred in {TypeName}", GetType().Name);
            throw new LocalizedException("Failed to connect to SMTP server.", HelperText.Error_EmailServerConnectFailed.FormatWith(_smtpServerIP));
        }

        _log.Warning(smtpException, "Failed to distribute email using SMTP server {ServerIP}.", _smtpServerIP);
        throw new LocalizedException("Failed to send email using SMTP server.", HelperText.Error_EmailServerSendFailed.FormatWith(_smtpServerIP));
      }
    }

    private async Task SendMessage(MailMessage email, CancellationToken cancellationToken)
    {
      // Checked before any connection is opened so a cancelled request does no network work.
      cancellationToken.ThrowIfCancellationRequested();

      using SmtpClient smtpClient = new SmtpClient(_smtpServerIP, _smtpPort);

      smtpClient.EnableSsl = _smtpEnableSsl;

      // Credentials are set only when a user name is configured; otherwise the client keeps its
      // default credential behaviour.
      if ( _smtpAuthenticationUserName.Value.IsNotEmpty() )
      {
        smtpClient.UseDefaultCredentials = false;
        smtpClient.Credentials = new NetworkCredential(_smtpAuthenticationUserName.Value, _smtpAuthenticationUserPassword.Value.Value);
      }

      using CancellationTokenRegistration ctr = cancellationToken.Register(() => smtpClient.SendAsyncCancel());

      await smtpClient.SendMailAsync(email).ConfigureAwait(false);
    }

    private static void LinkImageResources(AlternateView htmlView, IEnumerable<IBlob> images)
    {
      if (images is null)
        return;

      foreach (IBlob blob in images)
      {
        LinkedResource linkedResource = new LinkedResource(new MemoryStream(blob.BinaryData), blob.MimeType)
        {
          ContentId = blob.Id.ToHexString()
        };
        
        htmlView.LinkedResources.Add(linkedResource);
      }
    }
  }
}
