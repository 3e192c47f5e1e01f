/*
 * Starts a job that truncates a pipeline's history table from a start date and streams its
 * progress to the UI. Execute runs inside the validation runner. It builds the job from the
 * factory and wraps it in a TruncateHistoryTableProgressTask tagged with DispatchId. It then runs
 * the job alongside a messenger that publishes state changes until the job finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline.History
{
    [UsedInTypeScript]
    public class TruncateHistoryTableCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidationRunner _validationRunner;
        private readonly ITruncateHistoryTableJobFactory _truncateHistoryTableJobFactory;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;
        private readonly ILogger _logger;

        public TruncateHistoryTableCommand(IPipeline pipeline,
                                           IWarehouseOperationContext warehouseOperationContext,
                                           IValidationRunner validationRunner,
                                           ITruncateHistoryTableJobFactory truncateHistoryTableJobFactory,
                                           IJobStateMessenger jobStateMessenger,
                                           Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter,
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
        /// Passed unchanged to the progress task, which exposes it as its own DispatchId.
        /// </summary>
        public string DispatchId { get; set; }

        /// <summary>
        /// Handed as given to the job factory. This command does no range or time-zone handling of
        /// its own.
        /// </summary>
        public DateTime StartDate { get; set; }

        public Task Execute()
        {
            return _validationRunner
                .RunAndValidateAsync(() =>
                {
                    // The job receives the start date, the pipeline and the warehouse context's
                    // command executor.
                    var progress = new TruncateHistoryTableProgressTask(_truncateHistoryTableJobFactory.Create(StartDate, _pipeline, _warehouseOperationContext.CommandExecutor), DispatchId, _timeFormatter);

                    var viewModelMessenger = _jobStateMessenger.MessageChangesUntilFinished(progress);
                    // Task.WhenAll completes only after both the job run and the messenger have
                    // finished. If either one faults, the returned task faults too.
                    // CancellationToken.None means the run cannot be cancelled from here.
                    return Task.WhenAll(progress.Run(_logger, CancellationToken.None), viewModelMessenger);
                });
        }
    }
}
