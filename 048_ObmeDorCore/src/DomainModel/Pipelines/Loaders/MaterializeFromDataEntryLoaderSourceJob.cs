/*
 * Job that materializes a data-entry pipeline's source by handing the pipeline, staging definition
 * and process options to a repository-updating materializer. The job's MaterializeInfo object is
 * passed along so results of the run can be read from the job afterwards.
 */
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class MaterializeFromDataEntryLoaderSourceJob : MaterializeSourceJob, IMaterializeFromDataEntryLoaderSourceJob
    {
        private IPipeline<IFromDataEntryLoader> _pipeline;
        private IRepositoryUpdatingDataEntryMaterializer _repositoryUpdatingDataEntryMaterializer;
        private IStagingTableMaterializationDefinition _stagingTableMaterializationDefinition;
        private Processing.ModelProcessOptions _processOptions;
        /// <summary>
        /// Created empty per job; the materializer receives it and any unset fields stay null.
        /// </summary>
        public MaterializeDataEntryInfo MaterializeInfo { get; }

        public MaterializeFromDataEntryLoaderSourceJob(IPipeline<IFromDataEntryLoader> pipeline,
            IRepositoryUpdatingDataEntryMaterializer repositoryUpdatingDataEntryMaterializer,
            IStagingTableMaterializationDefinition stagingTableMaterializationDefinition,
            Processing.ModelProcessOptions processOptions) : base(pipeline)
        {
            _pipeline = pipeline;
            _repositoryUpdatingDataEntryMaterializer = repositoryUpdatingDataEntryMaterializer;
            _stagingTableMaterializationDefinition = stagingTableMaterializationDefinition;
            _processOptions = processOptions;
            MaterializeInfo = new MaterializeDataEntryInfo();
        }

        /// <summary>
        /// Returns the logger unchanged.
        /// </summary>
        protected override ILogger GetConfiguredLogger(ILogger logger) => logger;

        /// <summary>
        /// The materializer runs synchronously, so any exception it throws leaves this method
        /// directly instead of through a faulted task.
        /// </summary>
        protected override Task MaterializeLoaderSource(ILogger logger, CancellationToken cancellationToken)
        {
            _repositoryUpdatingDataEntryMaterializer.Materialize(
                _pipeline,
                _stagingTableMaterializationDefinition,
                MaterializeInfo,
                _processOptions,
                logger,
                cancellationToken);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Visitors pick the Visit overload for this concrete job type.
        /// </summary>
        public override T Accept<T>(IMaterializeSourceJobVisitor<T> visitor) => visitor.Visit(this);
    }

    /// <summary>
    /// Nullable fields distinguish not-reported (null) from an actual false or zero.
    /// </summary>
    public class MaterializeDataEntryInfo
    {
        public bool? Skipped { get; set; }
        public bool? IncrementalLoad { get; set; }
        public long? IncrementalMergedRows { get; set; }
        public long? IncrementalDeletedRows { get; set; }
        public IFullLoadReason FullLoadReason { get; set; }
        public Processing.Jobs.MaterializeInfo MaterializeInfo { get; set; }
    }
}
