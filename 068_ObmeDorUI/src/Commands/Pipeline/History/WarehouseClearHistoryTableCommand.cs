/*
 * Starts a job that drops a pipeline's history table and streams its progress to the UI. Execute
 * runs inside the validation runner. It builds the job, wraps it in a
 * WarehouseClearHistoryTableProgressTask tagged with DispatchId, and runs it alongside a messenger
 * that publishes its state until it finishes. Unlike the compact and truncate commands, it takes
 * no input beyond DispatchId.
 */
using System.Threading;
using System.Threading.Tasks;

using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline.History
{
    [UsedInTypeScript]
    public class WarehouseClearHistoryTableCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidationRunner _validationRunner;
        private readonly IDropHistoryTableJobFactory _dropHistoryTableJobFactory;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;
        private readonly ILogger _logger;

        public WarehouseClearHistoryTableCommand(IPipeline pipeline,
                                                 IWarehouseOperationContext warehouseOperationContext,
                                                 IValidationRunner validationRunner,
                                                 IDropHistoryTableJobFactory dropHistoryTableJobFactory,
                                                 IJobStateMessenger jobStateMessenger,
                                                 Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter,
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
        /// Passed unchanged to the progress task, which exposes it as its own DispatchId.
        /// </summary>
        public string DispatchId { get; set; }

        public Task Execute()
        {
            return _validationRunner
                .RunAndValidateAsync(() =>
                {
                    // This factory receives the whole warehouse operation context, not only its
                    // command executor as in the compact and truncate commands.
                    var progress = new WarehouseClearHistoryTableProgressTask(_dropHistoryTableJobFactory.Create(_pipeline, _warehouseOperationContext), DispatchId, _timeFormatter);

                    var viewModelMessenger = _jobStateMessenger.MessageChangesUntilFinished(progress);
                    // Task.WhenAll completes only after both the job run and the messenger have
                    // finished. If either one faults, the returned task faults too.
                    // CancellationToken.None means the run cannot be cancelled from here.
                    return Task.WhenAll(progress.Run(_logger, CancellationToken.None), viewModelMessenger);
                });
        }
    }
}
