/*
 * Builds one reporting pipeline per financial dimension. It derives a new pipeline from the
 * model's existing pipeline over the dimensions table, adds it to the model, forces table
 * materialization and filters it to rows of the dimension's code. Create then sets the loader and
 * analytics keys to NUM, plus DATAAREAID when that column exists. Last, it turns on dimension
 * analytics with NUM as an attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions {

    public class DynamicsAx5FinancialDimensionPipelineFactory : IDynamicsAx5FinancialDimensionPipelineFactory
    {
        private readonly IModel _model;
        private readonly IFromPipelinePipelineFactory _pipelineFactory;
        private readonly IFromPipelinePipelineConfigurator _pipelineConfigurator;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly IModelPipelineSearch _modelPipelineSearch;

        public DynamicsAx5FinancialDimensionPipelineFactory(
            IModel model,
            IFromPipelinePipelineFactory pipelineFactory,
            IFromPipelinePipelineConfigurator pipelineConfigurator,
            IPipelineColumnSearch pipelineColumnSearch,
            IModelPipelineSearch modelPipelineSearch
        ) {
            _model = model;
            _pipelineFactory = pipelineFactory;
            _pipelineConfigurator = pipelineConfigurator;
            _pipelineColumnSearch = pipelineColumnSearch;
            _modelPipelineSearch = modelPipelineSearch;
        }

        /// <summary>
        /// Keys and reporting look up columns on the pipeline that CreateDimensionPipeline returns,
        /// so they must run after it.
        /// </summary>
        public IPipeline<IFromPipelineLoader> Create(DynamicsAx5Dimension dimension, IConfiguredDataSource dataSource) {
            var pipeline = CreateDimensionPipeline(dimension, dataSource);

            SetupKeys(pipeline);
            ConfigureReporting(pipeline);

            return pipeline;
        }

        private IPipeline<IFromPipelineLoader> CreateDimensionPipeline(DynamicsAx5Dimension dimension, IConfiguredDataSource dataSource) {
            // The first pipeline found for the dimensions table is the base; LINQ First throws if
            // the data source has none.
            IPipeline existingPipeline = _modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsAx5DimensionsTable.TableId).First();
            var pipeline = _pipelineFactory.CreatePipeline(new LocalizableString(dimension.Label), existingPipeline);
            // Each call adds a new pipeline to the model, so two calls for the same dimension add
            // two pipelines.
            _model.AddPipeline(pipeline);

            pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            pipeline.Description.SetDefaultCultureValue(DynamicsAxSmartText.FinancialDimensions_Description.FormatWith(dimension.Label));

            _pipelineConfigurator.ConfigurePipeline(pipeline);

            // The filter is placed on the first step after configuration. Only rows whose
            // DIMENSIONCODE equals this dimension's code, compared as a plain-string literal, stay
            // in the pipeline.
            var filterSettings = pipeline.Steps.First().FilterSettings;

            var codeColumn = _pipelineColumnSearch.GetColumn(pipeline, "DIMENSIONCODE");
            filterSettings.RootClauseGroup.AddNode(new Clause(Guid.NewGuid()) {
                Column = new LocalColumnReference(codeColumn),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(dimension.Code.Value.ToPlainString())
            });

            return pipeline;
        }

        private static void SetupKeys(IPipeline pipeline) {
            var primaryKeyColumnId = new ColumnId("NUM");

            // ToList evaluates the lazy iterator once, since its result feeds both SetKeys calls.
            var additionalKeyColumns = GetAdditionalKeyColumns(pipeline).ToList();

            // First with a predicate throws if the schema has no NUM column.
            var primaryKeyColumn = pipeline.Schema.Columns.First(c => c.Id == primaryKeyColumnId);

            // The loader and analytics get the same composite key. If DATAAREAID is present, the
            // key is NUM plus DATAAREAID; otherwise it is NUM alone.
            pipeline.Loader.SetKeys(
                new LocalColumnReference(primaryKeyColumn),
                additionalKeyColumns.Select(c => new LocalColumnReference(c))
            );

            pipeline.Analytics.SetKeys(
                new LocalColumnReference(primaryKeyColumn),
                additionalKeyColumns.Select(c => new LocalColumnReference(c))
            );
        }

        private static IEnumerable<IColumn> GetAdditionalKeyColumns(IPipeline pipeline) {
            var dataAreaId = new ColumnId("DATAAREAID");
            // A null result means the schema has no DATAAREAID, and the sequence is then empty.
            var dataAreaColumn = pipeline.Schema[dataAreaId];

            if (dataAreaColumn != null) {
                yield return dataAreaColumn;
            }
        }

        private static void ConfigureReporting(IPipeline pipeline) {
            pipeline.Analytics.DimensionAnalytics.Enabled = true;
            pipeline.Analytics.DimensionAnalytics.DimensionType = AnalyticsDimensionType.Regular;

            var primaryKeyColumnId = new ColumnId("NUM");
            // NUM, the same column used as the primary key in SetKeys, becomes an enabled
            // analytics attribute.
            var primaryKeyColumn = pipeline.Analytics[primaryKeyColumnId];

            primaryKeyColumn.AttributeAnalytics.Enabled = true;
        }
    }

}
