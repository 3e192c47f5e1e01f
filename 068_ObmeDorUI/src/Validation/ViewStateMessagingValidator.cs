using System;
using System.Linq;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Commands;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// Validates a rule set and sends its progress to the view: an initial event, one event per rule
    /// result as it is found, then a final event, all tagged with the run's sequence number (as
    /// ViewStateMessagingBootstrappedValidator does for bootstrapped rules). A cancelled run ends
    /// without a final event.
    /// </summary>
    internal class ViewStateMessagingValidator<T>
        where T : IRuleSet
    {
        private readonly IValidator<T> _validator;
        private readonly IModellerTimedActivityLoggerFactory _activityLoggerFactory;
        private readonly ValidationActivity _activity;
        private readonly IViewStateMessageSender _viewStateMessageSender;
        private readonly IValidationProgressEventFactory _progressEventFactory;

        public ViewStateMessagingValidator(
            IValidator<T> validator,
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

        public Task Validate(ValidationRun validationRun)
        {
            try
            {
                using (_activityLoggerFactory.Create(_activity, new DefaultActivityTimeProvider()))
                {
                    _viewStateMessageSender.SendEvent(_progressEventFactory.CreateInitialProgressEvent(validationRun.SequenceNumber));

                    _validator.Validate(validationRun.CancellationToken)
                              .ForAll(result => _viewStateMessageSender.SendEvent(_progressEventFactory.CreateProgressEvent(result, validationRun.SequenceNumber)));

                    _viewStateMessageSender.SendEvent(_progressEventFactory.CreateFinalProgressEvent(validationRun.SequenceNumber));
                }
            }
            catch (OperationCanceledException) { }
            return Task.CompletedTask;
        }
    }
}
