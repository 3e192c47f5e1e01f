/*
 * Materializes a date-settings loader's source into its staging table only when needed. It always
 * runs on a full refresh. Otherwise it runs only when the repository reports that the stored
 * setting summary for the staging table is not current. The outcome is recorded in
 * MaterializeInfo, which is also handed to the materializer. The work runs synchronously and the
 * method returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class MaterializeFromDateSettingsLoaderSourceJob : MaterializeSourceJob, IMaterializeFromDateSettingsLoaderSourceJob
    {
        private readonly IPipeline<IFromDateSettingsLoader> _pipeline;
        private readonly IRepositoryUpdatingDateSettingsMaterializer _repositoryUpdatingDateSettingsMaterializer;
        private readonly ProcessOptions _processOptions;
        private readonly ISourceLoadRepository _sourceLoadRepository;
        private readonly IStagingTableMaterializationDefinition _materializationDefinition;

        /// <summary>
        /// Created in the constructor, so it is never null. Its Skipped value stays null until
        /// MaterializeLoaderSource runs.
        /// </summary>
        public MaterializeDateInfo MaterializeInfo { get; }

        public MaterializeFromDateSettingsLoaderSourceJob(IPipeline<IFromDateSettingsLoader> pipeline,
            IRepositoryUpdatingDateSettingsMaterializer repositoryUpdatingDateSettingsMaterializer,
            ProcessOptions processOptions, ISourceLoadRepository sourceLoadRepository,
            IStagingTableMaterializationDefinition materializationDefinition) : base(pipeline)
        {
            _pipeline = pipeline;
            _repositoryUpdatingDateSettingsMaterializer = repositoryUpdatingDateSettingsMaterializer;
            _processOptions = processOptions;
            _sourceLoadRepository = sourceLoadRepository;
            _materializationDefinition = materializationDefinition;
            MaterializeInfo = new MaterializeDateInfo();
        }

        /// <summary>
        /// The logger is returned unchanged, with no extra configuration.
        /// </summary>
        protected override ILogger GetConfiguredLogger(ILogger logger) => logger;

        /// <summary>
        /// Double dispatch: the visitor's overload for this concrete job type is chosen.
        /// </summary>
        public override T Accept<T>(IMaterializeSourceJobVisitor<T> visitor) => visitor.Visit(this);

        protected override Task MaterializeLoaderSource(ILogger logger, CancellationToken cancellationToken) {
            if (ShouldMaterializeDateLoader(cancellationToken)) {
                // Skipped is set before materializing, so it reads false even if Materialize then
                // throws.
                MaterializeInfo.Skipped = false;
                _repositoryUpdatingDateSettingsMaterializer.Materialize(
                    _pipeline,
                    _materializationDefinition,
                    MaterializeInfo,
                    logger: logger,
                    cancellationToken: cancellationToken
                );
            } else {
                MaterializeInfo.Skipped = true;
            }

            // All work above has already finished, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The || short-circuits, so on a FullRefresh the repository is never queried. Otherwise
        /// materialization runs when the summary status is anything other than SummaryIsCurrent.
        /// </summary>
        private bool ShouldMaterializeDateLoader(CancellationToken cancellationToken)
            => _processOptions.ProcessDataLoadType == ProcessDataLoadType.FullRefresh ||
               !SummaryIsCurrent(cancellationToken);

        private bool SummaryIsCurrent(CancellationToken cancellationToken)
            => SummaryStatus.SummaryIsCurrent == _sourceLoadRepository
                .GetStagingTableMaterializationSettingSummaryStatus(
                    _materializationDefinition.StagingTableId,
                    _materializationDefinition.StagingTableSettingSummary,
                    cancellationToken
                );
    }

    /// <summary>
    /// Skipped has three states: null means the job has not run, true means it was skipped, and
    /// false means materialization was started.
    /// </summary>
    public class MaterializeDateInfo {
        public bool? Skipped { get; set; }
        
        
        public MaterializeInfo MaterializeInfo { get; set; }
    }
}
