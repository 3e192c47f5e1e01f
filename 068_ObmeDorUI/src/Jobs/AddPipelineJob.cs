/*
 * Creates the source pipeline for one table, adds it to the model, configures it, and exposes the
 * result. Schema-refresh and data-source failures are caught and logged. The failure is then kept
 * in Exception rather than thrown, and IsInError reports it. Any other exception type propagates
 * out of PerformActionAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
    internal class AddPipelineJob : AsyncJob, IAddPipelineJob
    {
        private readonly AdditionalTablesSelection additionalTablesSelection;
        private readonly IModel model;
        private readonly IConfiguredDataSource dataSource;
        private readonly PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater;
        private readonly IOldPipelineFactory pipelineFactory;
        private readonly bool importSourceLookups;

        public AddPipelineJob(
            VirtualTableId tableId, 
            AdditionalTablesSelection additionalTablesSelection, 
            IModel model, 
            IConfiguredDataSource dataSource, 
            PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, 
            IOldPipelineFactory pipelineFactory,
            bool importSourceLookups)
        {
            this.additionalTablesSelection = additionalTablesSelection;
            this.model = model;
            this.dataSource = dataSource;
            this.nameAndDescriptionsUpdater = nameAndDescriptionsUpdater;
            this.pipelineFactory = pipelineFactory;
            this.importSourceLookups = importSourceLookups;
            TableId = tableId;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// The pipeline is added to the model before ConfigurePipeline runs. If configuration
        /// throws a caught exception, the pipeline stays in the model but Pipeline remains null.
        /// Pipeline is assigned last, so a non-null value means every step succeeded.
        /// </summary>
        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var pipeline = await pipelineFactory.CreateSourcePipeline(model, dataSource, TableId, additionalTablesSelection, nameAndDescriptionsUpdater, cancellationToken).ConfigureAwait(false);

                model.AddPipeline(pipeline);
                
                // The third argument is always false here; only importSourceLookups varies per
                // job.
                await pipelineFactory.ConfigurePipeline(pipeline, importSourceLookups, false, cancellationToken).ConfigureAwait(false);

                Pipeline = pipeline;
            }
            catch (RefreshSourceSchemaException e)
            {
                // The doubled braces in the interpolated string leave a literal {Table}
                // placeholder, so Serilog records TableId.Table as a structured property.
                logger.Warning(e, $"An error occurred whilst adding the pipeline for table: {{Table}}", TableId.Table);
                Exception = e;
            }
            catch (DataSourceException e)
            {
                logger.Warning(e, $"An error occurred whilst adding the pipeline for table: {{Table}}", TableId.Table);
                Exception = e;
            }
        }

        public Exception Exception { get; private set; }

        /// <summary>
        /// Error state depends only on whether Exception has been set; a job that has not run yet
        /// is not in error.
        /// </summary>
        protected override bool IsInError => Exception != null;

        public VirtualTableId TableId { get; }

        public IPipeline<IFromDataSourceTableLoader> Pipeline { get; private set; }
    }
}
