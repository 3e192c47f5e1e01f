/*
 * Wraps another publication processor so that a failure sends a notification email, built by the
 * item, before the exception propagates. Each known failure gets its own technical-details text
 * and, in some cases, a text attachment named after the item's recipient caption. Most known
 * failures are rethrown as ExpectedBackgroundTaskException. Cancellation passes through with no
 * email, and other errors keep their original exception.
 */
using System;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Text;
using LinqExtensions = System.Linq.Enumerable;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public class FailedPublicationHandler<T> : IWorkItemProcessor<T> where T : IQueuedPublication {
	private PublicationRuleFromAddress publicationRuleFromAddress;

	private readonly IWorkItemProcessor<T> _innerProcessor;
	private readonly IResourcePathFactory _resourcePathFactory;
	private readonly IEmailDistributor _emailDistributor;

	public FailedPublicationHandler(IWorkItemProcessor<T> innerProcessor, IResourcePathFactory resourcePathFactory, IEmailDistributor emailDistributor, PublicationRuleFromAddress publicationRuleFromAddress) {
		this.publicationRuleFromAddress = publicationRuleFromAddress;
		_innerProcessor = innerProcessor ?? throw new ArgumentNullException(nameof(innerProcessor));
		_resourcePathFactory = resourcePathFactory ?? throw new ArgumentNullException(nameof(resourcePathFactory));
		_emailDistributor = emailDistributor ?? throw new ArgumentNullException(nameof(emailDistributor));
	}

	public async Task Process(T item, CancellationToken cancellationToken) {
		try {
			await _innerProcessor.Process(item, cancellationToken);
		} catch (SmtpException e) when (e.StatusCode == SmtpStatusCode.ExceededStorageAllocation) {
			await SendFailureNotification(item, PublishingText.Message_TechnicalDetailsSuffix, cancellationToken, [ErrorAttachment(item, PublishingText.Message_ExceededStorageAllocation)]);
			throw new ExpectedBackgroundTaskException(e);
		} catch (LocalizedException e) {
			await SendFailureNotification(item, e.AdvancedErrorMessage, cancellationToken, LinqExtensions.ToArray(Array.Empty<TextFile>()));
			// Cube connection failures keep their own type instead of being wrapped.
			if (e is CubeConnectionFailedException)
				throw;

			throw new ExpectedBackgroundTaskException(e);
		} catch (ExportCellLimits.ExportCellLimitExceededException e) {
			await SendFailureNotification(item, PublishingText.Message_TechnicalDetailsSuffix, cancellationToken, [ErrorAttachment(item, e.Message)]);
			throw new ExpectedBackgroundTaskException(e);
		} catch (OperationCanceledException) {
			throw;
		} catch (Exception e) {
			// A non-empty message is sent as an attachment; an empty one falls back to the
			// unknown-reason text with no attachment.
			if (e.Message.IsNotEmpty())
				await SendFailureNotification(item, PublishingText.Message_TechnicalDetailsSuffix, cancellationToken, [ErrorAttachment(item, e.Message)]);
			else
				await SendFailureNotification(item, PublishingText.Message_UnknownReasonSuffix, cancellationToken, LinqExtensions.ToArray(Array.Empty<TextFile>()));

			throw;
		}
	}

	private static TextFile ErrorAttachment(T item, string message) {
		return TextFile.TextAttachmentFromString(message, item.RecipientCaption);
	}

	/// <summary>
	/// The item builds the email itself from the details, attachments, path factory and sender
	/// address, and delivery goes through DistributeSafe with the same cancellation token.
	/// </summary>
	private Task SendFailureNotification(T item, string technicalDetails, CancellationToken cancellationToken, params TextFile[] attachments) {
		var email = item.BuildFailureEmail(technicalDetails, attachments, _resourcePathFactory, publicationRuleFromAddress);
		return _emailDistributor.DistributeSafe(email, cancellationToken);
	}
}
