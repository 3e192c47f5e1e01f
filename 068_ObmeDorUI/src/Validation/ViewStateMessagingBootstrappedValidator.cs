/*
 * Runs bootstrapped validation and streams progress events to the client view state. It sends an
 * initial event, then one event for each completed rule result, then a final event, all tagged
 * with the run's sequence number. The work is timed by an activity logger that is disposed when
 * the work ends. Cancellation ends the run quietly.
 */
using Nito.AsyncEx;
using System;
using System.Linq;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Commands;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Validation
{
    internal class ViewStateMessagingBootstrappedValidator<T>
        where T : IBootstrappedValidationRules
    {
        private readonly IBootstrappedValidator<T> _validator;
        private readonly IModellerTimedActivityLoggerFactory _activityLoggerFactory;
        private readonly ValidationActivity _activity;
        private readonly IViewStateMessageSender _viewStateMessageSender;
        private readonly IValidationProgressEventFactory _progressEventFactory;

        public ViewStateMessagingBootstrappedValidator(
            IBootstrappedValidator<T> validator,
            IModellerTimedActivityLoggerFactory activityLoggerFactory,
            ValidationActivity activity,
            IViewStateMessageSender viewStateMessageSender,
            IValidationProgressEventFactory progressEventFactory)
        {
            _validator = validator;
            _activityLoggerFactory = activityLoggerFactory;
            _activity = activity;
            _viewStateMessageSender = viewStateMessageSender;
            _progressEventFactory = progressEventFactory;
        }

        public async Task Validate(ValidationRun validationRun)
        {
            try
            {
                // Disposing the logger marks the end of the timed activity. This happens on
                // success, on cancellation and on a fault alike.
                using (_activityLoggerFactory.Create(_activity, new DefaultActivityTimeProvider()))
                {
                    _viewStateMessageSender.SendEvent(_progressEventFactory.CreateInitialProgressEvent(validationRun.SequenceNumber));

                    // Validate yields one task per result. Each task is awaited in its own async
                    // lambda, so a progress event goes out as soon as that result completes, in
                    // completion order. WhenAll from Nito.AsyncEx enumerates the lazy Select and
                    // waits for every send.
                    await _validator.Validate(validationRun.CancellationToken)
                                    .Select(async resultTask => 
                                        _viewStateMessageSender.SendEvent(_progressEventFactory.CreateProgressEvent(await resultTask, validationRun.SequenceNumber)))
                                    .WhenAll();

                    // Reached only if every result completes. A cancelled or faulted run sends no
                    // final event.
                    _viewStateMessageSender.SendEvent(_progressEventFactory.CreateFinalProgressEvent(validationRun.SequenceNumber));
                }
            }
            catch (TaskCanceledException) { }
            catch (OperationCanceledException) { }
        }
    }
}
