/*
 * Builds one reporting dimension pipeline for a Dynamics NAV financial dimension, picking a layout
 * by the model's source dimensions version. From version 2 on, a new table-materialized pipeline
 * is derived from the existing dimension set entry pipeline, filtered to the dimension's code,
 * keyed by dimension set id, and given attribute analytics on the set id and dimension value code.
 * Below version 2 it is derived from the dimension values table, filtered by code and value type,
 * and keyed by the value code. In both paths the pipeline is created, added to the model and
 * configured first, then the filter, key and reporting steps modify that same object in that
 * order.
 */
#nullable enable

using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Utilities;
using static Pelvazo.DataSource.DynamicsNav.Api.DynamicsNavSchema;
using static ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.CreateNavDimensionSetPipelineJob;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Factory for creating Dynamics NAV financial dimension pipelines.
/// </summary>
public class DynamicsNavFinancialDimensionPipelineFactory : IDynamicsNavFinancialDimensionPipelineFactory
{
    /// <summary>
    /// Receives every created pipeline, and its SourceDimensionsVersion decides which layout Create
    /// builds.
    /// </summary>
    private readonly IModel             _model;
    private readonly IFromPipelinePipelineFactory _pipelineFactory;
    private readonly IFromPipelinePipelineConfigurator _pipelineConfigurator;
    private readonly IPipelineColumnSearch _pipelineColumnSearch;
    private readonly IModelPipelineSearch _modelPipelineSearch;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public DynamicsNavFinancialDimensionPipelineFactory(
        IModel                              model,
        IFromPipelinePipelineFactory        pipelineFactory,
        IFromPipelinePipelineConfigurator   pipelineConfigurator,
        IPipelineColumnSearch               pipelineColumnSearch,
        IModelPipelineSearch                modelPipelineSearch)
    {
        _model              = model;
        _pipelineFactory    = pipelineFactory;
        _pipelineConfigurator = pipelineConfigurator;
        _pipelineColumnSearch = pipelineColumnSearch;
        _modelPipelineSearch = modelPipelineSearch;
    }

    /// <see cref="IDynamicsNavFinancialDimensionPipelineFactory.Create"/>
    public IPipeline Create(IDynamicsNavDimension dimension, IConfiguredDataSource dataSource)
    {
        // A version of 2 or more takes the dimension set path; for example version 1 falls through
        // to CreateLegacy.
        if (_model.SourceDimensionsVersion >= 2)
        {
            var result = CreateDimensionPipeline(dimension, dataSource);
            AddFilters(result, dimension);
            SetupKeys(result);
            ConfigureReporting(result, dataSource);
            return result;
        }

        return CreateLegacy(dimension, dataSource);
    }

    private IPipeline CreateDimensionPipeline(IDynamicsNavDimension dimension, IConfiguredDataSource dataSource)
    {
        // The dimension set entry pipeline of this data source becomes the parent that the new
        // pipeline reads from.
        var rootPipeline        = FindPipeline(DimensionSetEntry.TableId, dataSource);
        var dimensionPipeline   = _pipelineFactory.CreatePipeline(new(dimension.Name),
                                                                    rootPipeline);
        // The pipeline joins the model before it is configured or given filters and keys.
        _model.AddPipeline(dimensionPipeline);
        dimensionPipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
        dimensionPipeline.Description.SetDefaultCultureValue(DynamicsNavText.FinancialDimensions_Description.FormatWith(dimension.Name));
        _pipelineConfigurator.ConfigurePipeline(dimensionPipeline);
        return dimensionPipeline;
    }

    private void AddFilters(IPipeline pipeline, IDynamicsNavDimension dimension)
    {
        // The clause goes into the first step's root group, so only entries whose dimension code
        // equals this dimension's code are kept; First throws if the pipeline has no steps.
        pipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(new Clause(Guid.NewGuid())
        {
            Column          = CreateColumnReferenceSafe(pipeline, DimensionSetEntry.Columns.DimensionCode),
            Operator        = OperatorType.Equal,
            ValueExpression = new FilterLiteralClauseExpression(dimension.Code.Value)
        });
    }

    private void SetupKeys(IPipeline pipeline)
    {
        var primaryKeyColumnId  = new ColumnId(DimensionSetEntry.Columns.DimensionSetId);    //The dimension set id is what links a record to a dimension, so use that as the primary key.
        // First throws when the schema has no dimension set id column.
        var primaryKey          = pipeline.Schema.Columns.First(c => c.Id == primaryKeyColumnId);
        // Null when no company column is found, in which case the pipeline is keyed by the
        // dimension set id alone.
        var warehouseKeyRef     = CreateColumnReference(pipeline, "Pelvazo_Company");
        // Loader and analytics get the same keys here, unlike the legacy path, where the analytics
        // key leaves out the company column.
        pipeline.Loader.SetKeys(new LocalColumnReference(primaryKey), warehouseKeyRef.ToEnumerableOrEmpty());
        pipeline.Analytics.SetKeys(new LocalColumnReference(primaryKey), warehouseKeyRef.ToEnumerableOrEmpty());
    }

    private void ConfigureReporting(IPipeline pipeline, IConfiguredDataSource dataSource)
    {
        pipeline.Analytics.DimensionAnalytics.Enabled           = true;
        pipeline.Analytics.DimensionAnalytics.DimensionType     = AnalyticsDimensionType.Regular;

        // Attribute analytics are turned off on every column first, so only the columns enabled
        // below are exposed.
        pipeline.Analytics.ColumnAnalytics.Values.ForEach(c => c.AttributeAnalytics.Enabled = false);
        var primaryKeyColumnAnalytics   = pipeline.Analytics[new ColumnId(DimensionSetEntry.Columns.DimensionSetId)];
        primaryKeyColumnAnalytics.AttributeAnalytics.Enabled                = true;
        primaryKeyColumnAnalytics.AttributeAnalytics.AttributeDisplayType   = AttributeDisplayType.Attribute;

        // Looked up again rather than passed in; it fails the same way as in
        // CreateDimensionPipeline when no such pipeline exists.
        var rootPipeline = FindPipeline(DimensionSetEntry.TableId, dataSource);

        //The dimensions are one by one key/value pairs.
        //We need attribute analytics for the values.
        //so, we set those up on the dimension value column, but we need the extra name column from the dimension set entries.
        var dimensionValueColumn            = _pipelineColumnSearch.GetSourceColumn(rootPipeline, DimensionSetEntry.Columns.DimensionValueCode);
        // The column is found on the parent pipeline, and its id is used to index the new
        // pipeline's analytics.
        var dimensionValueColumnAnalytics   = pipeline.Analytics[dimensionValueColumn.Id];
        dimensionValueColumnAnalytics.AttributeAnalytics.Enabled            = true;
        dimensionValueColumnAnalytics.AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Attribute;

        // The caption calculation id is imported from CreateNavDimensionSetPipelineJob; when the
        // parent schema lacks it, the value code attribute gets no name column.
        var nameReference = rootPipeline.Schema[DimensionValueCaptionCalculationId];
        if (nameReference != null)
        {
            dimensionValueColumnAnalytics.AttributeAnalytics.NameColumn = new LocalColumnReference(nameReference);
        }

    }

    //Legacy pipeline creation.
    private IPipeline CreateLegacy(IDynamicsNavDimension dimension, IConfiguredDataSource dataSource)
    {
        // Same create, filter, keys, reporting sequence as the current path, but on the dimension
        // values table.
        var result = CreateLegacyDimensionPipeline(dimension, dataSource);
        AddLegacyFilters(result, dimension);
        SetupLegacyKeys(result);
        ConfigureLegacyReporting(result);
        return result;
    }

    private IPipeline<IFromPipelineLoader> CreateLegacyDimensionPipeline(IDynamicsNavDimension dimension,
                                                                         IConfiguredDataSource dataSource)
    {
        // The legacy layout derives from the dimension values table instead of the dimension set
        // entries.
        var dimensionValuesPipeline = FindPipeline(DimensionValues.TableId, dataSource);
        var dimensionPipeline = _pipelineFactory.CreatePipeline(new(dimension.Name),
                                                                dimensionValuesPipeline);
        _model.AddPipeline(dimensionPipeline);
        dimensionPipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
        dimensionPipeline.Description.SetDefaultCultureValue(DynamicsNavText.FinancialDimensions_Description.FormatWith(dimension.Name));
        _pipelineConfigurator.ConfigurePipeline(dimensionPipeline);
        return dimensionPipeline;
    }

    private void AddLegacyFilters(IPipeline pipeline, IDynamicsNavDimension dimension)
    {
        // Both clauses are added to the same root group of the first step.
        var rootGroup = pipeline.Steps.First().FilterSettings.RootClauseGroup;
        rootGroup.AddNode(new Clause(Guid.NewGuid())
        {
            Column          = CreateColumnReferenceSafe(pipeline, DimensionValues.Columns.DimensionCode),
            Operator        = OperatorType.Equal,
            ValueExpression = new FilterLiteralClauseExpression(dimension.Code.Value)
        });
        // A second clause also requires the value type column to equal the literal "0".
        rootGroup.AddNode(new Clause(Guid.NewGuid())
        {
            Column          = CreateColumnReferenceSafe(pipeline, DimensionValues.Columns.DimensionValueType),
            Operator        = OperatorType.Equal,
            ValueExpression = new FilterLiteralClauseExpression("0")//Supports older version ex. NAV18 sp1.  DimensionValueType in newer system versions.
        });
    }

    private void SetupLegacyKeys(IPipeline pipeline)
    {
        var primaryKeyColumnId  = new ColumnId(DimensionValues.Columns.Code);    //The code is what links back to dimension setup and the reference in the sales invoices.
        // First throws when the schema has no code column.
        var primaryKey          = pipeline.Schema.Columns.First(c => c.Id == primaryKeyColumnId);
        var warehouseKeyRef     = CreateColumnReference(pipeline, "Pelvazo_Company");
        pipeline.Loader.SetKeys(new LocalColumnReference(primaryKey), warehouseKeyRef.ToEnumerableOrEmpty());
        // Analytics are keyed on the code alone; the company column, when found, is added
        // separately as a warehouse key below.
        pipeline.Analytics.SetKeys(new LocalColumnReference(primaryKey), Array.Empty< ILocalColumnReference>());
        if (warehouseKeyRef != null)
        {
            // Skipped when no company column was found, so the pipeline then has no warehouse key.
            pipeline.AddWarehouseKey(warehouseKeyRef);
        }
    }

    private void ConfigureLegacyReporting(IPipeline pipeline)
    {
        pipeline.Analytics.DimensionAnalytics.Enabled           = true;
        pipeline.Analytics.DimensionAnalytics.DimensionType     = AnalyticsDimensionType.Regular;

        // All attributes are turned off first, leaving only the code attribute enabled.
        pipeline.Analytics.ColumnAnalytics.Values.ForEach(c => c.AttributeAnalytics.Enabled = false);
        var primaryKeyColumnAnalytics   = pipeline.Analytics[new ColumnId(DimensionValues.Columns.Code)];
        primaryKeyColumnAnalytics.AttributeAnalytics.Enabled    = true;
        // The name column is null when no Name column is found, and the code attribute then has no
        // name.
        primaryKeyColumnAnalytics.AttributeAnalytics.NameColumn = CreateColumnReference(pipeline, DimensionValues.Columns.Name);
    }

    private ILocalColumnReference? CreateColumnReference(IPipeline pipeline, string columnName)
    {
        // Returns null when the column search finds nothing, which is how callers detect a missing
        // column.
        return _pipelineColumnSearch.GetColumn(pipeline, columnName).Safe(c => new LocalColumnReference(c));
    }

    private ILocalColumnReference CreateColumnReferenceSafe(IPipeline pipeline, string columnName)
    {
        // When the search fails, a reference is built from the column name alone, used as id,
        // display name and database name, so filter clauses always get a column.
        return CreateColumnReference(pipeline, columnName) ?? new LocalColumnReference(new ColumnId(columnName),
                                                                                       new DisplayName(columnName),
                                                                                       new DatabaseName(columnName));
    }

    private IPipeline FindPipeline(VirtualTableId tableId, IConfiguredDataSource dataSource)
    {
        // Takes the first existing pipeline for the table; First throws when the data source has
        // none, and extra matches are ignored.
        return _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();
    }

}
