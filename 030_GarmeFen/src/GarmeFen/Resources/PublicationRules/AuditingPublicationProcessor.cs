/*
 * Wraps another work-item processor for queued publications and reports each item's progress as
 * status messages. A start message is sent before the inner processor runs, and the object that
 * Send returns then receives an outcome message: finished, retrying, timed out or failed. A cancel
 * message is added whenever the token was cancelled. Exceptions are reported and then rethrown, so
 * the caller still sees the failure.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.PublicationRules.Status;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules {
    public class AuditingPublicationProcessor<T> : IWorkItemProcessor<T> where T : QueuedPublication {
        private readonly IWorkItemProcessor<T> _innerProcessor;
        private readonly IMessenger            _messenger;
        private readonly IResourcePathFactory  _resourcePathFactory;
        private readonly IQueueSettings        _queueSettings;
        private readonly IServerNameChecker    _serverNameChecker;

        public AuditingPublicationProcessor(IWorkItemProcessor<T> innerProcessor,
                                            IMessenger messenger,
                                            IResourcePathFactory resourcePathFactory,
                                            IQueueSettings queueSettings,
                                            IServerNameChecker serverNameChecker) {
            _innerProcessor     = innerProcessor;
            _messenger          = messenger;
            _resourcePathFactory = resourcePathFactory;
            _queueSettings      = queueSettings;
            _serverNameChecker  = serverNameChecker;
        }

        public async Task Process(T item, CancellationToken cancellationToken) {
            // Every later message goes through publicationMessenger, the value returned by this
            // first Send, rather than through _messenger.
            var publicationMessenger = _messenger.Send(new StartedPublishingToRecipient(item.RecipientCaption, _serverNameChecker.CurrentMachineName));
            try {
                await _innerProcessor.Process(item, cancellationToken);

                // A run that returns without throwing can still be unsuccessful. In that case a
                // retry message carries the attempt count against the configured maximum; for
                // example, Attempts 2 with MaxRetries 5 sends RetryingPublicationToRecipient(2,
                // 5).
                if (item.ProcessedSuccessfully) {
                    publicationMessenger.Send(new FinishedPublishingToRecipient(item.DestinationCaption(_resourcePathFactory)));
                }
                else {
                    publicationMessenger.Send(new RetryingPublicationToRecipient(item.Attempts, _queueSettings.MaxRetries));
                }
            }
            catch (PublicationTimedOutException) {
                publicationMessenger.Send(new PublicationTimedOut());
                throw;
            }
            catch (Exception e) {
                publicationMessenger.Send(new PublicationFailed(e.Message));
                throw;
            }
            finally {
                // This runs after the success, retry and both failure paths, so a cancelled token
                // adds a CancelMessage after whichever outcome was sent. An
                // OperationCanceledException thrown by the inner processor would first be reported
                // as PublicationFailed.
                if (cancellationToken.IsCancellationRequested) {
                    publicationMessenger.Send(new GarmeFen.Core.BackgroundTasks.Messaging.CancelMessage());
                }
            }
        }
    }
}
