/*
 * Builds a source pipeline for the dimension set entry table, adds it to the model and shapes it
 * into a lookup for financial dimension values. PerformActionAsync creates and configures the
 * pipeline. AddCalculation then puts a caption calculation on the pipeline's last step, and
 * SetAttributes uses that caption as the display name of the dimension value code attribute.
 * SetAttributes runs after AddCalculation, so the caption id it looks up has already been
 * registered. A DataSourceException is caught and stored instead of thrown, which makes IsInError
 * true and leaves Pipeline null. Other exceptions propagate.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsBCCloud.Api;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public class CreateBcCloudDimensionSetPipelineJob : AsyncJob, ICreatePipelineJob
    {
        public CreateBcCloudDimensionSetPipelineJob(
                IModel model, IConfiguredDataSource dataSource, IOldPipelineFactory pipelineFactory,
                IQuerySqlGenerator querySqlGenerator, IPipelineColumnSearch pipelineColumnSearch)
        {
            _model = model;
            _dataSource = dataSource;
            _pipelineFactory = pipelineFactory;
            _querySqlGenerator = querySqlGenerator;
            _pipelineColumnSearch = pipelineColumnSearch;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var dimensionSetEntryTable = _dataSource.SourceTables.GetTable(DimensionSetEntryTableId);
                // When the table has no label, the raw table name is used. The same string serves
                // as both the localizable display name and the database name.
                var pipelineTableName = dimensionSetEntryTable.Label ?? dimensionSetEntryTable.TableId.Table;
                var pipelineName = new PipelineName(
                        new LocalizableString(pipelineTableName), new DatabaseName(pipelineTableName),
                        ModellerCoreSwitch.PreferDisplayNames.Enabled);
                var pipeline = await _pipelineFactory.CreateSourcePipeline(
                        _model, _dataSource, DimensionSetEntryTableId, pipelineName, cancellationToken).ConfigureAwait(false);

                _model.AddPipeline(pipeline);

                await _pipelineFactory.ConfigurePipeline(
                        pipeline, true, true, cancellationToken).ConfigureAwait(
                        false);

                AddCalculation(pipeline);

                SetAttributes(pipeline);

                // turn off dimension, so we don't create reference
                pipeline.Analytics.DimensionEnabled        = false;
                pipeline.Analytics.MeasureGroupEnabled     = false;
                pipeline.Analytics.DimensionAnalytics.LiteMode = false;

                // Forces the pipeline to be materialized as a table, whatever mode it would
                // otherwise get.
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);

                Pipeline = pipeline;
            }
            catch (DataSourceException dse)
            {
                // The logged table name is a fixed string, not pipelineTableName. Storing the
                // exception is what flips IsInError, so the job reports failure under
                // ErrorBehavior Fail.
                logger.Error(dse, "An error occurred whilst creating the pipeline for table: {TableName}", "Dimension_Set_Entry");
                DataSourceException = dse;
            }
        }

        /// <summary>
        /// Starts by disabling attributes on every column, so only the changes below take effect.
        /// DimensionSetId gets the Attribute display type but stays disabled. DimensionValueCode is
        /// the only column re-enabled, and its name column points at the caption calculation.
        /// </summary>
        private static void SetAttributes(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            foreach (var columnAnalytics in pipeline.Analytics.ColumnAnalytics.Values)
            {
                columnAnalytics.AttributeAnalytics.Enabled = false;
            }

            pipeline.Analytics[new ColumnId(DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionSetId)]
                    .AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Attribute;

            var attributeAnalytics =
                    pipeline.Analytics[new ColumnId(DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionValueCode)]
                            .AttributeAnalytics;
            attributeAnalytics.Enabled = true;

            var dimensionValueCaptionColumn   = pipeline.Schema[DimensionValueCaptionCalculationId];
            // The caption column is looked up by the shared id. It is wrapped in a local column
            // reference through Safe rather than dereferenced directly.
            attributeAnalytics.NameColumn = dimensionValueCaptionColumn.Safe(d => new LocalColumnReference(d));
        }

        /// <summary>
        /// Looks up the code and name columns. If either one is missing, no caption calculation is
        /// added at all.
        /// </summary>
        private void AddCalculation(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            var dimensionCodeColumn = _pipelineColumnSearch.GetColumn(
                    pipeline, DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionValueCode);
            var dimensionNameColumn = _pipelineColumnSearch.GetColumn(
                    pipeline, DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionValueName);

            if (dimensionCodeColumn is not null && dimensionNameColumn is not null)
            {
                // The calculation is attached to the last step, so it is evaluated after the steps
                // already configured on the pipeline.
                var stepState = pipeline.State.Steps.Last();
                // Builds CASE WHEN name <> '' THEN code || ' - ' || name ELSE code END. For
                // example, code SALES with name Sales Dept gives "SALES - Sales Dept", while an
                // empty name gives "SALES". A NULL name makes the comparison unknown in SQL, so it
                // also falls to the ELSE branch and yields the bare code.
                var caseClause = new QCase(
                        [
                                new QCaseWhenThenStatement(
                                        new QTwoExpressionConstraint(
                                                new QColumn(dimensionNameColumn.Name.Database), ConstraintOperator.NotEqual,
                                                QLiteral.EmptyString),
                                        new QConcat(
                                                [
                                                        new QColumn(dimensionCodeColumn.Name.Database),
                                                        QLiteral.Constant(" - ", " - ".Length),
                                                        new QColumn(dimensionNameColumn.Name.Database)
                                                ]))
                        ],
                        new QColumn(dimensionCodeColumn.Name.Database));
                // The expression is stored as SQL text produced by the injected generator. It is
                // registered as a valid calculation with a string data type.
                stepState.CalculationTransformSettings.AddSettings(
                        new SqlExpressionCalculationSettings(
                                DimensionValueCaptionCalculationId, new DisplayName("Caption"))
                        {
                                Expression       = caseClause.GenerateSql(_querySqlGenerator),
                                DetectedDataType = StringDataType.Default,
                                Status           = CalculationStatus.Valid
                        });
            }
        }

        public IPipeline? Pipeline { get; private set; }

        public DataSourceException? DataSourceException {get; private set;}

        private readonly IModel                          _model;
        private readonly IConfiguredDataSource           _dataSource;
        private readonly IOldPipelineFactory             _pipelineFactory;
        private readonly IQuerySqlGenerator              _querySqlGenerator;
        private readonly IPipelineColumnSearch           _pipelineColumnSearch;

        /// <summary>
        /// Fixed id shared by AddCalculation and SetAttributes. Being internal, it also lets other
        /// code in the assembly find the caption column.
        /// </summary>
        internal static readonly ColumnId DimensionValueCaptionCalculationId =
                new ColumnId("Dimension Value Caption_DF17903E-3828-4AA2-8A54-9D5EFE29514F");

        private static VirtualTableId DimensionSetEntryTableId => DynamicsBcCloudSchema.DimensionSetEntry.TableId.ToVirtual();

        public VirtualTableId TableId => DimensionSetEntryTableId;

        protected override bool IsInError => DataSourceException is not null;
    }
}
