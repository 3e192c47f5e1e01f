/*
 * Configures a financial-dimension pipeline for reporting and makes sure the dimension's value
 * column is loaded from the two value tables. InitializeFinancialDimension first decides whether
 * the staging data is historical, meaning both VALIDTO and VALIDFROM columns exist. For historical
 * data it sets only the analytics keys. It then adds an IsCurrentlyValid calculation and a filter
 * to the first step, and appends a key-column mapping step. Non-historical data gets both loader
 * and analytics keys. Either way, dimension analytics are enabled and the value column is selected
 * in the pipelines of the combination and set tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using BooleanDataType = ObmeDor.Core.Relational.BooleanDataType;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAx7FinancialDimensionInitializer : IDynamicsAxFinancialDimensionInitializer<DynamicsAx7Dimension>
    {
        public DynamicsAx7FinancialDimensionInitializer(
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IModelPipelineSearch modelPipelineSearch,
            IQuerySqlGenerator sqlGenerator,
            IMappingStepFactory mappingStepFactory)
        {
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _modelPipelineSearch = modelPipelineSearch;
            _sqlGenerator = sqlGenerator;
            _mappingStepFactory = mappingStepFactory;
        }

        /// <summary>
        /// Both branches set the analytics keys, but only the non-historical branch also sets
        /// loader keys. Reporting setup and column selection run in every case, after the keys.
        /// </summary>
        public void InitializeFinancialDimension(
            IConfiguredDataSource dataSource,
            IPipeline dimensionPipeline,
            DynamicsAx7Dimension dimension)
        {
            if (IsHistorical(dimensionPipeline))
            {
                SetupKeys(dimensionPipeline, false);

                // First throws if the pipeline has no steps; the validity calculation and its
                // filter are both attached to this one step.
                var dimensionStep = dimensionPipeline.State.Steps.First();

                // Add the "IsCurrentlyValid" calculation
                var isCurrentlyValidCalculation = CreateIsCurrentlyValidCalculation();
                // The calculation has to be registered here because the filter added next refers
                // to its OutputColumnId.
                dimensionStep.CalculationTransformSettings.AddSettings(isCurrentlyValidCalculation);

                // Add filter for IsCurrentlyValid = true
                dimensionStep.FilterSettings.RootClauseGroup.AddNode(CreateIsCurrentlyValidFilter(isCurrentlyValidCalculation));

                // add keys in cleansed step after all other steps so we can use the calculated IsCurrentlyValid column
                dimensionPipeline.State.AddStep(
                    _mappingStepFactory.CreateStep(
                        Guid.NewGuid(),
                        DynamicsAx7SmartText.Step_AddKeyColumns,
                        dimensionPipeline.Steps.First()));
            }
            else
            {
                SetupKeys(dimensionPipeline, true);
            }

            ConfigureReporting(dimensionPipeline);

            // Each call changes the table's pipeline only when its source schema has a column with
            // this database name that is not yet selected; otherwise it does nothing.
            EnsureDimensionColumnSelected(dataSource, DynamicsAxDimensionAttributeValueCombinationTable.TableId, dimension.ValueColumnName);
            EnsureDimensionColumnSelected(dataSource, DynamicsAxDimensionAttributeValueSetTable.TableId, dimension.ValueColumnName);
        }

        /// <summary>
        /// VALUE is always the primary key, and DATAAREAID is added when the schema has it. A
        /// schema with VALUE, DATAAREAID and NAME gives keys VALUE + [DATAAREAID]; without
        /// DATAAREAID the key is VALUE alone. First throws if VALUE is missing.
        /// </summary>
        private static void SetupKeys(IPipeline pipeline, bool addLoaderKeys)
        {
            var primaryKeyColumnId = new ColumnId("VALUE");
            // ToList runs the DATAAREAID lookup once, so both SetKeys calls see the same list.
            var additionalKeyColumns = GetAdditionalKeyColumns(pipeline).ToList();
            var primaryKeyColumn = pipeline.Schema.Columns.First(c => c.Id == primaryKeyColumnId);

            if (addLoaderKeys)
            {
                pipeline.Loader.SetKeys(
                    new LocalColumnReference(primaryKeyColumn),
                    additionalKeyColumns.Select(c => new LocalColumnReference(c)));
            }

            pipeline.Analytics.SetKeys(
                new LocalColumnReference(primaryKeyColumn),
                additionalKeyColumns.Select(c => new LocalColumnReference(c)));
        }

        /// <summary>
        /// Both columns must be present in the staging schema, since the indexer yields null for an
        /// absent column. With only VALIDTO present, the pipeline counts as non-historical.
        /// </summary>
        private static bool IsHistorical(IPipeline dimensionPipeline)
        {
            return dimensionPipeline.Loader.StagingSchema[new ColumnId("VALIDTO")] != null
                && dimensionPipeline.Loader.StagingSchema[new ColumnId("VALIDFROM")] != null;
        }

        /// <summary>
        /// A new GUID is used as the column id on every call, so each calculation gets its own
        /// output column while sharing the IsCurrentlyValid display name. The expression is
        /// rendered to SQL text by the injected generator and typed Boolean as both detected type
        /// and override.
        /// </summary>
        private SqlExpressionCalculationSettings CreateIsCurrentlyValidCalculation()
        {
            return new SqlExpressionCalculationSettings(
                new ColumnId(Guid.NewGuid().ToString()),
                new DisplayName("IsCurrentlyValid"))
            {
                Expression = BuildIsValidExpression().GenerateSql(_sqlGenerator),
                DetectedDataType = new BooleanDataType(),
                DataTypeOverride = new BooleanDataType()
            };
        }

        /// <summary>
        /// Compares the calculated column with the literal bool.TrueString using Equal, so only
        /// rows whose calculation yields true pass.
        /// </summary>
        private static Clause CreateIsCurrentlyValidFilter(SqlExpressionCalculationSettings isCurrentlyValidCalculation)
        {
            return new Clause(Guid.NewGuid())
            {
                Column = new LocalColumnReference(
                    isCurrentlyValidCalculation.OutputColumnId,
                    isCurrentlyValidCalculation.Name.Display,
                    isCurrentlyValidCalculation.Name.Database),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(bool.TrueString)
            };
        }

        /// <summary>
        /// Builds CASE WHEN VALIDTO &gt;= current UTC date AND VALIDFROM &lt;= current UTC date
        /// THEN true ELSE false. Both bounds are inclusive: VALIDFROM yesterday and VALIDTO
        /// tomorrow gives true, while VALIDTO yesterday gives false. A NULL bound makes the WHEN
        /// condition not true, so such rows fall to the ELSE false branch.
        /// </summary>
        private static IExpression BuildIsValidExpression()
        {
            return new QCase(
                // Case #1: VALIDTO >= UTCNow and VALIDFROM <= UTCNow
                new[]
                {
                    new QCaseWhenThenStatement(
                        new QCompositeConstraint(
                            new IConstraint[]
                            {
                                new QTwoExpressionConstraint(
                                    new QColumn("VALIDTO"),
                                    ConstraintOperator.GreaterThanOrEqual,
                                    new QUtcDate()),
                                new QTwoExpressionConstraint(
                                    new QColumn("VALIDFROM"),
                                    ConstraintOperator.LessThanOrEqual,
                                    new QUtcDate())
                            },
                            CompositeConstraintOperator.And),
                        new QLiteral(new SqlBooleanDataType(), true))
                },
                // Else case
                new QLiteral(new SqlBooleanDataType(), false));
        }


        /// <summary>
        /// Yields zero or one column, depending on whether the schema indexer finds DATAAREAID.
        /// </summary>
        private static IEnumerable<IColumn> GetAdditionalKeyColumns(IPipeline pipeline)
        {
            var dataAreaIdColumnId = new ColumnId("DATAAREAID");
            var dataAreaIdColumn = pipeline.Schema[dataAreaIdColumnId];

            if (dataAreaIdColumn != null)
            {
                yield return dataAreaIdColumn;
            }
        }

        /// <summary>
        /// Turns the pipeline into a regular analytics dimension and exposes the VALUE column as
        /// its attribute.
        /// </summary>
        private static void ConfigureReporting(IPipeline pipeline)
        {
            pipeline.Analytics.DimensionAnalytics.Enabled = true;
            pipeline.Analytics.DimensionAnalytics.DimensionType = AnalyticsDimensionType.Regular;
            pipeline.Analytics[new ColumnId("VALUE")].AttributeAnalytics.Enabled = true;
        }

        /// <summary>
        /// Looks the column up by database name in the loader's source schema, where ?. gives null
        /// if the name is absent. It then passes the full existing selection plus that column to
        /// the updater, so the columns already selected are kept.
        /// </summary>
        private void EnsureDimensionColumnSelected(IConfiguredDataSource dataSource, VirtualTableId virtualTableId,
            string dimensionAttributeValueColumn)
        {
            var pipeline = new Pipeline<ILoaderWithColumnSelection>(
                FindPipeline(dataSource, virtualTableId));

            var columnIdByDimensionAttributeValueColumnName =
                pipeline.Loader.SourceSchema
                    .GetColumnByName(new DatabaseName(dimensionAttributeValueColumn))?.Id;

            if (columnIdByDimensionAttributeValueColumnName != null &&
                !pipeline.Loader.ColumnSelection.ContainsColumn(columnIdByDimensionAttributeValueColumnName))
            {
                var columns = pipeline.Loader.ColumnSelection.ColumnIds.Append(
                    columnIdByDimensionAttributeValueColumnName).ToArray();

                _changeColumnSelectionUpdater.UpdateColumnSelection(
                    columns,
                    pipeline);
            }
        }

        /// <summary>
        /// Uses only the first existing pipeline for the table, and First throws when none exists.
        /// </summary>
        private IPipeline FindPipeline(IConfiguredDataSource dataSource, VirtualTableId tableId)
        {
            return _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();
        }

        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly IModelPipelineSearch _modelPipelineSearch;
        /// <summary>
        /// Used only to render the validity expression into SQL text for historical pipelines.
        /// </summary>
        private readonly IQuerySqlGenerator _sqlGenerator;
        /// <summary>
        /// Used only for historical pipelines, to build the trailing key-column step.
        /// </summary>
        private readonly IMappingStepFactory _mappingStepFactory;
    }
}
