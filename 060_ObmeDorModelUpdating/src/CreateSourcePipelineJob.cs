/*
 * Builds a source pipeline for one virtual table as an asynchronous job and adds it to the model.
 * The factory creates the pipeline, the model receives it, its materialization mode is forced to
 * Table, and the factory then configures it. The finished pipeline is exposed through Pipeline. A
 * DataSourceException is caught, logged as a warning and stored, which makes IsInError true
 * instead of letting the exception escape. Other exception types are not caught here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public class CreateSourcePipelineJob : AsyncJob, ICreatePipelineJob
    {
        private readonly IOldPipelineFactory _pipelineFactory;

        private readonly IModel _model;

        protected readonly IConfiguredDataSource DataSource;
        public VirtualTableId TableId { get; }

        public CreateSourcePipelineJob(VirtualTableId tableId, IOldPipelineFactory pipelineFactory, IModel model, IConfiguredDataSource dataSource)
        {
            _pipelineFactory = pipelineFactory;
            _model = model;
            DataSource = dataSource;
            TableId = tableId;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                IPipeline<IFromDataSourceTableLoader> pipeline = await _pipelineFactory.CreateSourcePipeline(_model, DataSource, TableId, cancellationToken).ConfigureAwait(false);
                // The pipeline is added to the model before it is configured. If ConfigurePipeline
                // then throws a DataSourceException, the pipeline stays in the model while
                // Pipeline remains null.
                _model.AddPipeline(pipeline);
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
                await _pipelineFactory.ConfigurePipeline(pipeline, true, true, cancellationToken).ConfigureAwait(false);
                // Pipeline is assigned only after every step above has succeeded.
                Pipeline = pipeline;
            }
            catch (DataSourceException ex)
            {
                logger.Warning(ex, "An error occurred whilst creating the pipeline for table: {Table}", TableId.Table);
                DataSourceException = ex;
            }
        }

        public IPipeline Pipeline { get; private set; }
        public DataSourceException DataSourceException { get; private set; }

        protected override bool IsInError => DataSourceException != null;
    }
}
