/*
 * Creates the model pipeline for the Dimension Values table of a configured Dynamics NAV data
 * source, registers it in the model and configures it. It then limits loading to rows whose
 * dimension value type is "0". Like the dimension set job, it stores a caught DataSourceException
 * instead of throwing, keeps the pipeline out of the analytics and materialises it as a table.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ILogger = Serilog.ILogger;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class CreateNavDimensionValuesPipelineJob : AsyncJob, ICreatePipelineJob
    {
        private readonly IModel model;
        private readonly IConfiguredDataSource dataSource;
        private readonly IOldPipelineFactory pipelineFactory;

        public CreateNavDimensionValuesPipelineJob(IModel model, IConfiguredDataSource dataSource, IOldPipelineFactory pipelineFactory)
        {
            this.model = model;
            this.dataSource = dataSource;
            this.pipelineFactory = pipelineFactory;
        }

        public override JobErrorBehavior ErrorBehavior
        {
            get { return JobErrorBehavior.Fail; }
        }

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var sourceTable = dataSource.SourceTables.GetTable(DimensionValuesTableId);
                // The table label is used as the pipeline name when present; otherwise the raw
                // table name is used.
                var tableName = sourceTable.Label ?? sourceTable.TableId.Table;
                var name = new PipelineName(new LocalizableString(tableName), new DatabaseName(tableName), ModellerCoreSwitch.PreferDisplayNames.Enabled);

                var pipeline = await pipelineFactory.CreateSourcePipeline(model, dataSource, DimensionValuesTableId, name, cancellationToken).ConfigureAwait(false);
                // The pipeline is added to the model before configuration, so a
                // DataSourceException from a later step leaves it there with Pipeline still null.
                model.AddPipeline(pipeline);

                await pipelineFactory.ConfigurePipeline(pipeline, true, true, cancellationToken).ConfigureAwait(false);
                // The filter is added after ConfigurePipeline, on the loader's root clause group,
                // so it applies to the rows read from the source table.
                AddSourceFilter(pipeline);
                pipeline.Analytics.DimensionEnabled = false;
                pipeline.Analytics.MeasureGroupEnabled = false;
                pipeline.Analytics.DimensionAnalytics.LiteMode = false;
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);

                Pipeline = pipeline;
            }
            catch (DataSourceException e)
            {
                // Only DataSourceException is caught and logged; other exceptions propagate out of
                // the job.
                logger.Error(e, "An error occurred whilst creating the pipeline for table: {TableName}", "Dimension Value");
                DataSourceException = e;
            }
        }

        private static void AddSourceFilter(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // Appends an equality clause with a fresh id that compares the dimension value type
            // column with the literal "0"; rows with any other type are filtered out at load.
            pipeline.Loader.FilterSettings.RootClauseGroup.AddNode(new LoaderClause(Guid.NewGuid())
            {
                ColumnName = DynamicsNavSchema.DimensionValues.Columns.DimensionValueType,
                Operator = OperatorType.Equal,
                ValueExpression = new LiteralLoaderClauseExpression("0")
            });
        }

        /// <summary>
        /// Null until a run completes without catching a DataSourceException.
        /// </summary>
        public IPipeline Pipeline
        {
            get; private set;
        }

        public DataSourceException DataSourceException
        {
            get; private set;
        }

        private static VirtualTableId DimensionValuesTableId
        {
            get { return DynamicsNavSchema.DimensionValues.TableId; }
        }

        public VirtualTableId TableId
        {
            get { return DimensionValuesTableId; }
        }

        /// <summary>
        /// The job counts as in error exactly when a DataSourceException was caught.
        /// </summary>
        protected override bool IsInError
        {
            get { return DataSourceException != null; }
        }
    }
}
