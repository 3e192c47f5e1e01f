/*
 * Builds a source pipeline for one virtual table as a runnable job. The factory creates the
 * pipeline from the model, data source and table. The job then adds it to the model, forces view
 * materialization and has the factory configure it. On success the pipeline is exposed through
 * Pipeline. A DataSourceException is instead logged and kept in DataSourceException, and that
 * alone marks the job as in error.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class CreateSageX3SourcePipelineJob : AsyncJob, ICreatePipelineJob
    {
        private readonly IOldPipelineFactory _pipelineFactory;
        private readonly IModel _model;
        private readonly IConfiguredDataSource _dataSource;

        public CreateSageX3SourcePipelineJob(
            VirtualTableId tableId,
            IOldPipelineFactory pipelineFactory,
            IModel model,
            IConfiguredDataSource dataSource)
        {
            _pipelineFactory = pipelineFactory;
            _model = model;
            _dataSource = dataSource;
            TableId = tableId;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                IPipeline<IFromDataSourceTableLoader> pipeline = await _pipelineFactory.CreateSourcePipeline(
                        _model,
                        _dataSource,
                        TableId,
                        cancellationToken)
                    .ConfigureAwait(false);

                // The pipeline joins the model before it is configured, so if ConfigurePipeline
                // throws a DataSourceException the model keeps the pipeline while Pipeline stays
                // null.
                _model.AddPipeline(pipeline);
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.View);

                await _pipelineFactory.ConfigurePipeline(pipeline, true, true, cancellationToken)
                                      .ConfigureAwait(false);

                // Set only after every step has succeeded, so a non-null Pipeline means both
                // creation and configuration completed.
                Pipeline = pipeline;
            }
            catch (DataSourceException e)
            {
                // Only DataSourceException is caught here; any other exception leaves
                // PerformActionAsync and does not set DataSourceException.
                logger.Warning(e, "An error occurred whilst creating the pipeline for table: {Table}", TableId.Table);
                DataSourceException = e;
            }
        }

        public IPipeline Pipeline { get; private set; }

        public DataSourceException DataSourceException { get; private set; }

        protected override bool IsInError => DataSourceException != null;

        public VirtualTableId TableId { get; }
    }
}
