using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// A job that updates data source column relationship mappings.
    /// </summary>
    public class UpdateDataSourceColumnRelationshipMappingsJob : PipelineJob
    {
        private IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;
        private IReadOnlyModel _model;
        /// <summary>
        /// Kept alongside the base class pipeline so PerformActionForPipeline can pass it directly.
        /// </summary>
        private readonly IPipeline _pipeline;

        /// <summary>
        /// Instantiates a new instance of <see cref="UpdateDataSourceColumnRelationshipMappingsJob"/>.
        /// </summary>
        /// <param name="pipeline">The pipeline this job is updating.</param>
        /// <param name="dataSupplierMappingsUpdater">Updates data supplier mappings.</param>
        /// <param name="model">Provides access to the model.</param>
        public UpdateDataSourceColumnRelationshipMappingsJob(IPipeline pipeline, IDataSupplierMappingsUpdater dataSupplierMappingsUpdater, IReadOnlyModel model)
            : base(pipeline)
        {
            _dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
            _model = model;
            _pipeline = pipeline;
        }

        /// <inheritdoc/>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <inheritdoc/>
        protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            // Mappings are added for this one pipeline, but against every pipeline in the model,
            // so relationships to unchanged pipelines are also considered. The work is synchronous
            // and returns an already completed task.
            _dataSupplierMappingsUpdater.AddDataSourceColumnRelationshipMappings(_pipeline.ToEnumerable(), _model.AllPipelines);
            return Task.CompletedTask;
        }
    }
}
