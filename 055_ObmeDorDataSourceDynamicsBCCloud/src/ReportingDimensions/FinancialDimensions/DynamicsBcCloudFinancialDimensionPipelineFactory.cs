// Written from its interface and callers, like the NAV connector's factory (its dimension set entries path; a
// Business Central data source has no dimension values table): a dimension's pipeline is built from the
// dimension set entries pipeline and keeps the rows of its dimension code (what the resolver looks for).
#nullable enable

using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsBCCloud.Api;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Utilities;
using static Pelvazo.DataSource.DynamicsBCCloud.Api.DynamicsBcCloudSchema;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Builds one dimension pipeline per call. Create always adds the pipeline to the model and
    /// configures it before the filter, keys and reporting settings are applied.
    /// </summary>
    public class DynamicsBcCloudFinancialDimensionPipelineFactory : IDynamicsBcCloudFinancialDimensionPipelineFactory
    {
        private readonly IModel _model;
        private readonly IFromPipelinePipelineFactory _pipelineFactory;
        private readonly IFromPipelinePipelineConfigurator _pipelineConfigurator;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly IModelPipelineSearch _modelPipelineSearch;

        public DynamicsBcCloudFinancialDimensionPipelineFactory(
            IModel model,
            IFromPipelinePipelineFactory pipelineFactory,
            IFromPipelinePipelineConfigurator pipelineConfigurator,
            IPipelineColumnSearch pipelineColumnSearch,
            IModelPipelineSearch modelPipelineSearch)
        {
            _model = model;
            _pipelineFactory = pipelineFactory;
            _pipelineConfigurator = pipelineConfigurator;
            _pipelineColumnSearch = pipelineColumnSearch;
            _modelPipelineSearch = modelPipelineSearch;
        }

        public IPipeline Create(DynamicsBcCloudDimension dimension, IConfiguredDataSource dataSource)
        {
            // The dimension set entries pipeline must already exist for this data source.
            var rootPipeline = FindPipeline(DimensionSetEntry.TableId.ToVirtual(), dataSource);
            // Named after the dimension and built from the root pipeline; SetupKeys and
            // ConfigureReporting later look up the root's columns in it.
            var result = _pipelineFactory.CreatePipeline(new(dimension.Name), rootPipeline);
            _model.AddPipeline(result);
            result.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            // FormatWith puts the dimension name into the localized description text.
            result.Description.SetDefaultCultureValue(DynamicsBcCloudText.FinancialDimensions_Description.FormatWith(dimension.Name));
            // Runs before AddFilters and SetupKeys, which read the pipeline's first step and its
            // schema.
            _pipelineConfigurator.ConfigurePipeline(result);

            AddFilters(result, dimension);
            SetupKeys(result);
            ConfigureReporting(result, rootPipeline);
            return result;
        }

        private void AddFilters(IPipeline pipeline, DynamicsBcCloudDimension dimension)
        {
            // The clause goes straight into the first step's root group, as Equal, not negated,
            // with a literal value. That is exactly the shape IsDimensionFilterClause accepts, so
            // changing any of these stops the resolver from recognising the pipeline. For example,
            // code DEPT gives DimensionCode = 'DEPT'.
            pipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(new Clause(Guid.NewGuid())
            {
                Column = CreateColumnReferenceSafe(pipeline, DimensionSetEntry.Columns.DimensionCode),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(dimension.Code.Value)
            });
        }

        private void SetupKeys(IPipeline pipeline)
        {
            // The dimension set id links a record to its dimensions, so it is the primary key.
            var primaryKeyColumnId = new ColumnId(DimensionSetEntry.Columns.DimensionSetId);
            // First throws if the schema has no dimension set id column.
            var primaryKey = pipeline.Schema.Columns.First(c => c.Id == primaryKeyColumnId);
            // A missing Pelvazo_Company column yields a null reference, which ToEnumerableOrEmpty
            // turns into the warehouse key argument for both calls below.
            var warehouseKeyRef = CreateColumnReference(pipeline, "Pelvazo_Company");
            pipeline.Loader.SetKeys(new LocalColumnReference(primaryKey), warehouseKeyRef.ToEnumerableOrEmpty());
            pipeline.Analytics.SetKeys(new LocalColumnReference(primaryKey), warehouseKeyRef.ToEnumerableOrEmpty());
        }

        private void ConfigureReporting(IPipeline pipeline, IPipeline rootPipeline)
        {
            pipeline.Analytics.DimensionAnalytics.Enabled = true;
            pipeline.Analytics.DimensionAnalytics.DimensionType = AnalyticsDimensionType.Regular;

            // Attributes on every column are switched off first, so only the two columns
            // re-enabled below appear as attributes.
            pipeline.Analytics.ColumnAnalytics.Values.ForEach(c => c.AttributeAnalytics.Enabled = false);
            var primaryKeyColumnAnalytics = pipeline.Analytics[new ColumnId(DimensionSetEntry.Columns.DimensionSetId)];
            primaryKeyColumnAnalytics.AttributeAnalytics.Enabled = true;
            primaryKeyColumnAnalytics.AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Attribute;

            // The values are the attribute, named by the caption calculation of the dimension set entries pipeline.
            var dimensionValueColumn = _pipelineColumnSearch.GetSourceColumn(rootPipeline, DimensionSetEntry.Columns.DimensionValueCode);
            var dimensionValueColumnAnalytics = pipeline.Analytics[dimensionValueColumn.Id];
            dimensionValueColumnAnalytics.AttributeAnalytics.Enabled = true;
            dimensionValueColumnAnalytics.AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Attribute;

            // When the caption calculation is absent from the root schema, the indexer yields null
            // and the value column gets no name column.
            var nameReference = rootPipeline.Schema[CreateBcCloudDimensionSetPipelineJob.DimensionValueCaptionCalculationId];
            if (nameReference != null)
            {
                dimensionValueColumnAnalytics.AttributeAnalytics.NameColumn = new LocalColumnReference(nameReference);
            }
        }

        /// <summary>
        /// Yields null when the column is not found, which the fallback in
        /// CreateColumnReferenceSafe depends on.
        /// </summary>
        private ILocalColumnReference? CreateColumnReference(IPipeline pipeline, string columnName)
            => _pipelineColumnSearch.GetColumn(pipeline, columnName).Safe(c => new LocalColumnReference(c));

        /// <summary>
        /// On a miss, the name alone is used as id, display name and database name, so the filter
        /// clause can still be built.
        /// </summary>
        private ILocalColumnReference CreateColumnReferenceSafe(IPipeline pipeline, string columnName)
            => CreateColumnReference(pipeline, columnName)
               ?? new LocalColumnReference(new ColumnId(columnName), new DisplayName(columnName), new DatabaseName(columnName));

        /// <summary>
        /// First throws InvalidOperationException when no pipeline exists for the table; if several
        /// exist, the first one found is used.
        /// </summary>
        private IPipeline FindPipeline(VirtualTableId tableId, IConfiguredDataSource dataSource)
            => _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();
    }
}
