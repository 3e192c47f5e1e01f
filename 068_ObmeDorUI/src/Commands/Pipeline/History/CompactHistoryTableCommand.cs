/*
 * Starts a job that compacts a pipeline's history table over a chosen period and streams its
 * progress to the UI. Execute runs inside the validation runner. It builds the job from the
 * factory and wraps it in a CompactHistoryTableProgressTask tagged with DispatchId. It then runs
 * the job alongside a messenger that publishes state changes until the job finishes.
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
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;


namespace ObmeDor.UI.Commands.Pipeline.History
{
    [UsedInTypeScript]
    public class CompactHistoryTableCommand : IAsyncCommand
    {
        private readonly IPipeline _pipeline;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidationRunner _validationRunner;
        private readonly ICompactHistoryTableJobFactory _compactHistoryTableJobFactory;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;
        private readonly ILogger _logger;

        public CompactHistoryTableCommand(IPipeline pipeline,
                                          IWarehouseOperationContext warehouseOperationContext,
                                          IValidationRunner validationRunner,
                                          ICompactHistoryTableJobFactory compactHistoryTableJobFactory,
                                          IJobStateMessenger jobStateMessenger,
                                          Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter,
                                          ILogger logger)
        {
            _pipeline = pipeline;
            _warehouseOperationContext = warehouseOperationContext;
            _validationRunner = validationRunner;
            _compactHistoryTableJobFactory = compactHistoryTableJobFactory;
            _jobStateMessenger = jobStateMessenger;
            _timeFormatter = timeFormatter;
            _logger = logger;
        }

        /// <summary>
        /// Passed unchanged to the progress task, which exposes it as its own DispatchId.
        /// </summary>
        public string DispatchId { get; set; }

        public CompactHistoryPeriodViewModel Period { get; set; }

        public Task Execute()
        {
            return _validationRunner
                .RunAndValidateAsync(() =>
                {
                    // The view-model period is converted to CompactHistoryPeriod before it reaches
                    // the factory. The job is given the pipeline and the warehouse context's
                    // command executor.
                    var progress = new CompactHistoryTableProgressTask(_compactHistoryTableJobFactory.Create(Period.ConvertByName<CompactHistoryPeriod>(), _pipeline, _warehouseOperationContext.CommandExecutor), DispatchId, _timeFormatter);

                    var viewModelMessenger = _jobStateMessenger.MessageChangesUntilFinished(progress);
                    // Task.WhenAll completes only after both the job run and the messenger have
                    // finished. If either one faults, the returned task faults too.
                    // CancellationToken.None means this command offers no way to cancel the run.
                    return Task.WhenAll(progress.Run(_logger, CancellationToken.None), viewModelMessenger);
                });
        }
    }
}
