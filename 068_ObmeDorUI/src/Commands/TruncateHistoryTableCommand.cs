/*
 * Runs a history-table truncation job for a pipeline from a start date, while relaying its
 * progress. Execute wraps the work in the validation runner. Inside it, the factory builds the job
 * from StartDate, the pipeline and the warehouse context's command executor. A progress task pairs
 * the job with DispatchId, and the job state messenger relays the task's changes. DispatchId and
 * StartDate are plain settable properties, so they must be set before Execute is called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class TruncateHistoryTableCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidationRunner _validationRunner;
        private readonly ITruncateHistoryTableJobFactory _truncateHistoryTableJobFactory;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly ITimeFormatter _timeFormatter;
        private readonly ILogger _logger;

        public TruncateHistoryTableCommand(
            IPipeline pipeline,
            IWarehouseOperationContext warehouseOperationContext,
            IValidationRunner validationRunner,
            ITruncateHistoryTableJobFactory truncateHistoryTableJobFactory,
            IJobStateMessenger jobStateMessenger,
            ITimeFormatter timeFormatter,
            ILogger logger)
        {
            _pipeline = pipeline;
            _warehouseOperationContext = warehouseOperationContext;
            _validationRunner = validationRunner;
            _truncateHistoryTableJobFactory = truncateHistoryTableJobFactory;
            _jobStateMessenger = jobStateMessenger;
            _timeFormatter = timeFormatter;
            _logger = logger;
        }

        /// <summary>
        /// Handed to the progress task, which exposes it as its own read-only DispatchId.
        /// </summary>
        public string DispatchId { get; set; }

        /// <summary>
        /// Passed to the job factory as the start point; if never set it is DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }

        public Task Execute()
        {
            return _validationRunner.RunAndValidateAsync(() =>
            {
                var job = _truncateHistoryTableJobFactory.Create(
                    StartDate,
                    _pipeline,
                    _warehouseOperationContext.CommandExecutor);

                var progressTask = new TruncateHistoryTableProgressTask(job, DispatchId, _timeFormatter);
                // Messaging starts before Run is called. WhenAll makes the returned task complete
                // only once both the run and the messenger have finished, and an exception from
                // either faults it.
                var messengerTask = _jobStateMessenger.MessageChangesUntilFinished(progressTask);
                return Task.WhenAll(
                    progressTask.Run(_logger, CancellationToken.None),
                    messengerTask);
            });
        }
    }

    /// <summary>
    /// Ties a truncation job to a dispatch id and supplies the root view model shown for it.
    /// </summary>
    public class TruncateHistoryTableProgressTask : JobProgressTask<ITruncateHistoryTableJob>
    {
        private readonly ITimeFormatter _timeFormatter;

        public TruncateHistoryTableProgressTask(
            ITruncateHistoryTableJob job,
            string dispatchId,
            ITimeFormatter timeFormatter)
            : base(job)
        {
            _timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        /// <summary>
        /// Builds a new view model from the job and the time formatter on every call.
        /// </summary>
        public override UICore.JobViewModels.IJobViewModelTreeRootNode CreateViewModel()
        {
            return new TruncateHistoryTableJobRootViewModel(Job, _timeFormatter);
        }
    }
}
