/*
 * Creates the model pipeline for the Dimension Set Entry table of a configured Dynamics NAV data
 * source and prepares it to show dimension value captions. PerformActionAsync builds, registers
 * and configures the source pipeline. AddCalculation then links it to an existing Dimension Values
 * pipeline through an imported relationship, and adds a lookup of the value name plus a SQL
 * caption calculation over it. SetAttributes then makes the value code the only enabled attribute,
 * named by that caption. A caught DataSourceException is stored rather than thrown, so callers
 * read Pipeline on success or DataSourceException, which also drives IsInError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using ILogger = Serilog.ILogger;
// ReSharper disable StringLiteralTypo

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class CreateNavDimensionSetPipelineJob : AsyncJob, ICreatePipelineJob
    {
        private readonly IModel model;
        private readonly IConfiguredDataSource dataSource;
        private readonly IOldPipelineFactory pipelineFactory;
        private readonly IQuerySqlGenerator querySqlGenerator;
        private readonly IPipelineColumnSearch pipelineColumnSearch;
        /// <summary>
        /// Supplies the company column of both pipelines, so the relationship matches rows within
        /// the same company.
        /// </summary>
        private readonly CompanyColumn.IPipelineCompanyColumnProvider companyColumnProvider;
        private readonly IRelationshipImporter relationshipImporter;
        private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
        /// <summary>
        /// Finds the Dimension Values pipeline, which must already be in the model before the
        /// caption lookup can be added.
        /// </summary>
        private readonly IModelPipelineSearch modelPipelineSearch;

        public CreateNavDimensionSetPipelineJob(IModel model, IConfiguredDataSource dataSource, IOldPipelineFactory pipelineFactory, IQuerySqlGenerator querySqlGenerator, IPipelineColumnSearch pipelineColumnSearch, CompanyColumn.IPipelineCompanyColumnProvider companyColumnProvider, IRelationshipImporter relationshipImporter, IPipelineReferenceStateFactory pipelineReferenceStateFactory, IModelPipelineSearch modelPipelineSearch)
        {
            this.model = model;
            this.dataSource = dataSource;
            this.pipelineFactory = pipelineFactory;
            this.querySqlGenerator = querySqlGenerator;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.companyColumnProvider = companyColumnProvider;
            this.relationshipImporter = relationshipImporter;
            this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
            this.modelPipelineSearch = modelPipelineSearch;
        }

        public override JobErrorBehavior ErrorBehavior
        {
            get { return JobErrorBehavior.Fail; }
        }

        /// <summary>
        /// Only DataSourceException is caught here; any other exception leaves the method and
        /// Pipeline stays unset.
        /// </summary>
        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var sourceTable = dataSource.SourceTables.GetTable(DimensionSetEntryTableId);
                // The table label is preferred as the pipeline name; the raw table name from the
                // table id is used when the label is null.
                var tableName = sourceTable.Label ?? sourceTable.TableId.Table;
                var name = new PipelineName(new LocalizableString(tableName), new DatabaseName(tableName), ModellerCoreSwitch.PreferDisplayNames.Enabled);

                var pipeline = await pipelineFactory.CreateSourcePipeline(model, dataSource, DimensionSetEntryTableId, name, cancellationToken).ConfigureAwait(false);
                // The pipeline is added to the model before configuration, so a
                // DataSourceException from a later step leaves it in the model while Pipeline
                // stays null.
                model.AddPipeline(pipeline);

                await pipelineFactory.ConfigurePipeline(pipeline, true, true, cancellationToken).ConfigureAwait(false);
                // AddCalculation must run before SetAttributes, because SetAttributes reads the
                // caption calculation column that AddCalculation adds to the schema.
                AddCalculation(pipeline);
                SetAttributes(pipeline);
                // Keeps the pipeline out of the analytics as a dimension or measure group, and
                // materialises it as a table.
                pipeline.Analytics.DimensionEnabled = false;
                pipeline.Analytics.MeasureGroupEnabled = false;
                pipeline.Analytics.DimensionAnalytics.LiteMode = false;
                pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);

                // Pipeline is only set once every step above has completed.
                Pipeline = pipeline;
            }
            catch (DataSourceException e)
            {
                logger.Error(e, "An error occurred whilst creating the pipeline for table: {TableName}", "Dimension Set Entry");
                DataSourceException = e;
            }
        }

        private static void SetAttributes(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // Attribute analytics are first switched off for every column, so only the columns set
            // up below are affected.
            foreach (var columnAnalytics in pipeline.Analytics.ColumnAnalytics.Values)
            {
                columnAnalytics.AttributeAnalytics.Enabled = false;
            }

            // The dimension set id gets the Attribute display type but keeps Enabled false from
            // the loop above.
            pipeline.Analytics[new ColumnId(DynamicsNavSchema.DimensionSetEntry.Columns.DimensionSetId)].AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Attribute;
            var analytics = pipeline.Analytics[new ColumnId(DynamicsNavSchema.DimensionSetEntry.Columns.DimensionValueCode)].AttributeAnalytics;
            analytics.Enabled = true;

            // The caption calculation becomes the name column of each dimension value code; it is
            // read from the schema, so it depends on whether AddCalculation added it.
            var column = pipeline.Schema[DimensionValueCaptionCalculationId];
            analytics.NameColumn = column.Safe(d => new LocalColumnReference(d));
        }

        /// <summary>
        /// Fixed column ids for the looked-up value name and the caption calculation; the caption
        /// id is internal, so other code in this assembly can refer to that column.
        /// </summary>
        private static readonly ColumnId DimensionValueNameLookupId = new ColumnId("Dimension Value Name_DF17903E-3828-4AA2-8A54-9D5EFE29514F");
        internal static readonly ColumnId DimensionValueCaptionCalculationId = new ColumnId("Dimension Value Caption_DF17903E-3828-4AA2-8A54-9D5EFE29514F");

        private void AddCalculation(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // Only an existing Dimension Values pipeline of the same data source is used; with
            // none, nothing is added and the pipeline gets no lookup or caption.
            var sourcePipelines = modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsNavSchema.DimensionValues.TableId);
            // If several pipelines match, the first one returned is used.
            var foreignPipeline = sourcePipelines.FirstOrDefault();
            if (foreignPipeline == null)
            {
                return;
            }

            var dimensionSetCompanyColumn = companyColumnProvider.GetCompanyColumn(pipeline);
            var dimensionValueCompanyColumn = companyColumnProvider.GetCompanyColumn(foreignPipeline);
            var dimensionSetDimensionCodeColumn = pipelineColumnSearch.GetColumn(pipeline, DynamicsNavSchema.DimensionSetEntry.Columns.DimensionCode);
            var dimensionValueDimensionCodeColumn = pipelineColumnSearch.GetColumn(foreignPipeline, DynamicsNavSchema.DimensionValues.Columns.DimensionCode);
            var dimensionSetDimensionValueCodeColumn = pipelineColumnSearch.GetColumn(pipeline, DynamicsNavSchema.DimensionSetEntry.Columns.DimensionValueCode);
            var dimensionValuesDimensionValueCodeColumn = pipelineColumnSearch.GetColumn(foreignPipeline, DynamicsNavSchema.DimensionColumns.DimensionValueCode);
            var dimensionValuesNameColumn = pipelineColumnSearch.GetColumn(foreignPipeline, DynamicsNavSchema.DimensionValues.Columns.Name);

            // If any of these seven columns is missing in either pipeline, no relationship, lookup
            // or calculation is added.
            if (dimensionSetCompanyColumn == null
               || dimensionValueCompanyColumn == null
               || dimensionSetDimensionCodeColumn == null
               || dimensionValueDimensionCodeColumn == null
               || dimensionSetDimensionValueCodeColumn == null
               || dimensionValuesDimensionValueCodeColumn == null
               || dimensionValuesNameColumn == null)
            {
                return;
            }

            // Joins each dimension set entry to its dimension value on three pairs: value code,
            // company and dimension code. Each pair maps a local column to the matching column of
            // the Dimension Values pipeline.
            var relationship = relationshipImporter.Import
            (
                pipeline,
                CreateCubeRelationship(foreignPipeline,
                                        new[]
                                        {
                                            (dimensionSetDimensionValueCodeColumn, dimensionValuesDimensionValueCodeColumn),
                                            (dimensionSetCompanyColumn, dimensionValueCompanyColumn),
                                            (dimensionSetDimensionCodeColumn, dimensionValueDimensionCodeColumn)
                                        })
            );

            // The lookup and the calculation are both added to the pipeline's last step.
            var lastStep = pipeline.State.Steps.Last();
            // Brings the Name column of Dimension Values through the imported relationship into a
            // new column with the fixed lookup id, keeping the source column's display name and
            // data type.
            lastStep.LookupTransformSettings.AddSettings(new LookupSettings(DimensionValueNameLookupId, new[] { new LookupPathPartState(new RelationshipReferenceState(relationship)) }, dimensionValuesNameColumn, dimensionValuesNameColumn.Name.Display, dimensionValuesNameColumn.DataType));

            // The lookup's output column is read back from the schema by its output id, so its
            // database name can be used in the expression.
            var sourceSettings = lastStep.LookupTransformSettings.GetColumnSettings(DimensionValueNameLookupId);
            var sourceColumn = pipeline.Schema[sourceSettings.OutputColumnId];

            // Builds a case expression: when the looked-up name is not equal to the empty string,
            // the caption is the code, " - " and the name joined; otherwise it is the code alone.
            // For example, code SALES with name Sales Dept gives "SALES - Sales Dept", while an
            // empty name gives "SALES".
            var expression = new QCase(new[]
            {
                new QCaseWhenThenStatement
                (
                    new QTwoExpressionConstraint
                    (
                        new QColumn(sourceColumn.Name.Database),
                        ConstraintOperator.NotEqual,
                        QLiteral.EmptyString
                    ),
                    new QConcat
                    (
                        new IExpression[]
                        {
                            new QColumn(dimensionSetDimensionValueCodeColumn.Name.Database),
                            QLiteral.Constant(" - ", " - ".Length),
                            new QColumn(sourceColumn.Name.Database)
                        }
                    )
                )
            },
            new QColumn(dimensionSetDimensionValueCodeColumn.Name.Database));

            // The expression is rendered to SQL text by querySqlGenerator and stored as a string
            // calculation named Caption, with its status set directly to Valid.
            lastStep.CalculationTransformSettings.AddSettings(new SqlExpressionCalculationSettings(DimensionValueCaptionCalculationId, new DisplayName("Caption"))
            {
                Expression = expression.GenerateSql(querySqlGenerator),
                DetectedDataType = StringDataType.Default,
                Status = CalculationStatus.Valid
            });
        }

        /// <summary>
        /// Builds the relationship state pointing at pkPipeline; each pair becomes a mapping from a
        /// local column of this pipeline to a remote column of pkPipeline.
        /// </summary>
        private ICubeRelationshipState CreateCubeRelationship(IPipeline pkPipeline, [NotNull] IReadOnlyList<(IColumn fromColumn, IColumn primaryKeyColumn)> mappings)
        {
            return new CubeRelationshipState(pipelineReferenceStateFactory.CreateReferenceState(pkPipeline), mappings.Select(m => new RelationshipMapping(new LocalColumnReference(m.fromColumn), new RemoteColumnReference(m.primaryKeyColumn))), null);
        }

        /// <summary>
        /// Null until a run completes without catching a DataSourceException.
        /// </summary>
        public IPipeline Pipeline
        {
            get; private set;
        }

        /// <summary>
        /// Holds the exception caught in PerformActionAsync; a non-null value marks the job as in
        /// error.
        /// </summary>
        public DataSourceException DataSourceException
        {
            get; private set;
        }

        private static VirtualTableId DimensionSetEntryTableId
        {
            get { return DynamicsNavSchema.DimensionSetEntry.TableId; }
        }

        /// <summary>
        /// Exposes the Dimension Set Entry table id as the table this job creates a pipeline for.
        /// </summary>
        public VirtualTableId TableId
        {
            get { return DimensionSetEntryTableId; }
        }

        protected override bool IsInError
        {
            get { return DataSourceException != null; }
        }
    }
}
