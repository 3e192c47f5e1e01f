// Written from its caller SageX3CreatePipelineJobFactory and the pipeline factory that reads what it builds
// (SageX3FinancialDimensionPipelineFactory finds the data source's pipeline over the dimensions table and
// derives each dimension's pipeline from it): the dimensions table's source pipeline, added to the model as a
// support pipeline (a view, never loaded itself) with the source's lookups (the translated texts) and relationships.
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class CreateSageX3DimensionsPipelineJob : AsyncJob, ICreateDimensionsPipelineJob
    {
        private readonly IModel _model;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IOldPipelineFactory _pipelineFactory;

        public CreateSageX3DimensionsPipelineJob(
            IModel model,
            IConfiguredDataSource dataSource,
            IOldPipelineFactory pipelineFactory,
            IQuerySqlGenerator querySqlGenerator,
            IPipelineColumnSearch pipelineColumnSearch,
            ISageX3ConfigurableSourceColumnNameGenerator sourceColumnNameGenerator,
            IModelPipelineSearch modelPipelineSearch,
            ISageX3DataSourceSchema sageX3Schema)
        {
            _model = model;
            _dataSource = dataSource;
            _pipelineFactory = pipelineFactory;
            TableId = SageX3VirtualTableIdCreator.Create(sageX3Schema.Dimensions.TableName);
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        public VirtualTableId TableId { get; }

        public IPipeline Pipeline { get; private set; }

        public DataSourceException DataSourceException { get; private set; }

        protected override bool IsInError => DataSourceException != null;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var pipeline = await _pipelineFactory.CreateSourcePipeline(_model, _dataSource, TableId, cancellationToken)
                    .ConfigureAwait(false);

                _model.AddPipeline(pipeline);
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.View);

                await _pipelineFactory.ConfigurePipeline(pipeline, importSourceLookups: true, importSourceRelationships: true, cancellationToken)
                    .ConfigureAwait(false);

                Pipeline = pipeline;
            }
            catch (DataSourceException e)
            {
                logger.Warning(e, "An error occurred whilst creating the pipeline for table: {Table}", TableId.Table);
                DataSourceException = e;
            }
        }
    }
}
