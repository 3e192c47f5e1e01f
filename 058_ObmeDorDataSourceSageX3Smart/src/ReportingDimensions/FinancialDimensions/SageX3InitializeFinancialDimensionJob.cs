/*
 * Runs as a job that builds the pipeline for one dimension on a given data source. PerformAction
 * passes the dimension and data source to the injected pipeline factory and stores the pipeline it
 * returns. Callers read that pipeline from DimensionPipeline after the job has run. The
 * dimension's code and name are also exposed under fixed JSON property names, so the job's
 * serialized form identifies which dimension it handles.
 */
namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    using System.Threading;
    using Newtonsoft.Json;
    using Serilog;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.Core.Source;
    using ObmeDor.FinancialDimensions;
    using Pelvazo.Primitives;

    internal class SageX3InitializeFinancialDimensionJob : Job, IInitializeDimensionJob
    {
        public SageX3InitializeFinancialDimensionJob(
            SageX3Dimension dimension,
            IConfiguredDataSource dataSource,
            IReadOnlyModel model,
            ISageX3FinancialDimensionPipelineFactory pipelineFactory,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            this.dimension = dimension;
            this.dataSource = dataSource;
            this.model = model;
            this.pipelineFactory = pipelineFactory;
            this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        /// <summary>
        /// Each run asks the factory again and replaces any pipeline stored by an earlier run.
        /// </summary>
        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            DimensionPipeline = pipelineFactory.Create(dimension, dataSource);
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        [JsonProperty(PropertyName = "DimensionId")]
        public string EncodedDimensionId => (string)(TypedString)dimension.Code;

        [JsonProperty(PropertyName = "DimensionName")]
        public string DimensionName => dimension.Name;

        /// <summary>
        /// Null until PerformAction has completed, and only this class can set it.
        /// </summary>
        public IPipeline? DimensionPipeline { get; private set; }

        private SageX3Dimension dimension;
        private IConfiguredDataSource dataSource;
        private IReadOnlyModel model;
        private ISageX3FinancialDimensionPipelineFactory pipelineFactory;
        private IPipelineReferenceStateFactory pipelineReferenceStateFactory;
    }
}
