/*
 * Runs as an async job that builds one financial dimension's pipeline through the pipeline
 * factory. It then passes that pipeline, together with the data source and the dimension, to the
 * financial dimension initializer. A failure fails the job, and the pipeline that was built stays
 * available afterwards through DimensionPipeline.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using Serilog;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAxInitializeFinancialDimensionJob<TDimension> : AsyncJob, IInitializeDimensionJob where TDimension : IDynamicsAxDimension
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsAxFinancialDimensionPipelineFactory _financialDimensionPipelineFactory;
        private readonly IDynamicsAxFinancialDimensionInitializer<TDimension> _financialDimensionInitializer;

        private readonly TDimension _dimension;

        public DynamicsAxInitializeFinancialDimensionJob(          
            TDimension dimension,
            IConfiguredDataSource dataSource,
            IDynamicsAxFinancialDimensionPipelineFactory financialDimensionPipelineFactory,
            IDynamicsAxFinancialDimensionInitializer<TDimension> financialDimensionInitializer)
        {
            _dataSource = dataSource;
            _financialDimensionPipelineFactory = financialDimensionPipelineFactory;
            _financialDimensionInitializer = financialDimensionInitializer;
            _dimension = dimension;
        }

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            var pipeline = await _financialDimensionPipelineFactory.CreateDimensionPipeline(_dimension, _dataSource, cancellationToken).ConfigureAwait(false);
            // The pipeline is stored before initialization so the initializer receives the
            // instance exposed by DimensionPipeline. The property stays null until this action has
            // run.
            DimensionPipeline = pipeline;
            _financialDimensionInitializer.InitializeFinancialDimension(_dataSource, DimensionPipeline, _dimension);
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        /// <summary>
        /// Identifies the dimension by its encoded Code, while DimensionName gives the plain Name.
        /// </summary>
        public string EncodedDimensionId => _dimension.Code.Encode();
        public IPipeline DimensionPipeline { get; private set; }
        public string DimensionName => _dimension.Name;
        /// <summary>
        /// This job supplies no source dimension information, so callers always get null.
        /// </summary>
        public SourceDimension SourceDimensionInfo => null;
    }
}
