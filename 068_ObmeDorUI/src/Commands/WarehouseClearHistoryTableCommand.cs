/*
 * Runs a job that drops a pipeline's history table, while relaying its progress. Execute wraps the
 * work in the validation runner. Inside it, the factory builds the job from the pipeline and the
 * whole warehouse operation context, not just its command executor. A progress task pairs the job
 * with DispatchId, and the job state messenger relays the task's changes. The returned task ends
 * when both the job run and the messaging complete, and an error in either faults it. DispatchId
 * must be set before Execute is called.
 */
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
    public class WarehouseClearHistoryTableCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidationRunner _validationRunner;
        private readonly IDropHistoryTableJobFactory _dropHistoryTableJobFactory;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly ITimeFormatter _timeFormatter;
        private readonly ILogger _logger;

        public WarehouseClearHistoryTableCommand(
            IPipeline pipeline,
            IWarehouseOperationContext warehouseOperationContext,
            IValidationRunner validationRunner,
            IDropHistoryTableJobFactory dropHistoryTableJobFactory,
            IJobStateMessenger jobStateMessenger,
            ITimeFormatter timeFormatter,
            ILogger logger)
        {
            _pipeline = pipeline;
            _warehouseOperationContext = warehouseOperationContext;
            _validationRunner = validationRunner;
            _dropHistoryTableJobFactory = dropHistoryTableJobFactory;
            _jobStateMessenger = jobStateMessenger;
            _timeFormatter = timeFormatter;
            _logger = logger;
        }

        /// <summary>
        /// Copied into the progress task when Execute runs, so changing it later does not affect a
        /// job already started.
        /// </summary>
        public string DispatchId { get; set; }

        public Task Execute()
        {
            return _validationRunner.RunAndValidateAsync(() =>
            {
                var job = _dropHistoryTableJobFactory.Create(_pipeline, _warehouseOperationContext);

                var progressTask = new WarehouseClearHistoryTableProgressTask(job, DispatchId, _timeFormatter);
                // Messaging is started before the run, so both tasks are awaited together by
                // WhenAll.
                var messengerTask = _jobStateMessenger.MessageChangesUntilFinished(progressTask);
                return Task.WhenAll(
                    progressTask.Run(_logger, CancellationToken.None),
                    messengerTask);
            });
        }
    }

    /// <summary>
    /// Ties a drop-history-table job to a dispatch id and supplies the root view model shown for
    /// it.
    /// </summary>
    public class WarehouseClearHistoryTableProgressTask : JobProgressTask<IDropHistoryTableJob>
    {
        private readonly ITimeFormatter _timeFormatter;

        public WarehouseClearHistoryTableProgressTask(
            IDropHistoryTableJob job,
            string dispatchId,
            ITimeFormatter timeFormatter)
            : base(job)
        {
            _timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        public override UICore.JobViewModels.IJobViewModelTreeRootNode CreateViewModel()
        {
            // A new view model is created on each call, built from the job and the time formatter.
            return new ClearHistoryTableJobRootViewModel(Job, _timeFormatter);
        }
    }
}
