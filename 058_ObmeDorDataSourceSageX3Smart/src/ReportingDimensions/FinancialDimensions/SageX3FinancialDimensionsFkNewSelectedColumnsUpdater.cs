/*
 * Adds, for each selected financial dimension, a calculated string column to a source pipeline
 * whose primary table holds foreign keys into dimensions, and imports a relationship from that
 * column to the dimension's hub pipeline. LinkToDimensions first asks ShouldUpdatePipeline whether
 * the pipeline qualifies, then AddDimensions runs LinkToDimension once per selected dimension.
 * LinkToDimension creates or reuses the calculation in the pipeline's first step, rewrites its SQL
 * and wires the relationship. The candidate comes back with the produced column ids added, or
 * unchanged when nothing qualifies or a non-AlwaysThrow exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.SageX3.Api;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Updates the hub tables of the selected reporting dimensions with a new column which is
/// the natural linking column between it and foreign-keyed tables.
/// E.g.:
///     At _DIMENSION_CODE may have a column named DIMENSIONS_CODE_LEVEL1_LEVEL2_ which links to the relevant records in the _LEVEL1_LEVEL2_ table
///     
/// This new column is used when linking a source pipeline directly to a financial dimensions hub table.
/// </summary>
public class SageX3FinancialDimensionsFkNewSelectedColumnsUpdater
{
    private readonly IReadOnlyModel model;
    private readonly ISageX3FinancialDimensionPipelineResolver dimensionPipelineResolver;
    private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
    private readonly IRelationshipImporter relationshipImporter;
    private readonly ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator;
    private readonly ISageX3FinancialDimensionCalculationExpressionBuilder expressionBuilder;
    private readonly IAddCalculationUpdater addCalculationUpdater;
    private readonly IQuerySqlGenerator querySqlGenerator;
    /// <summary>
    /// Shadowed inside AddDimensions by a local of the same name holding the selected dimensions,
    /// so there the field is not used.
    /// </summary>
    private readonly ISageX3Dimensions dimensions;
    private readonly ISageX3DataSourceSchema schema;

    public SageX3FinancialDimensionsFkNewSelectedColumnsUpdater(IReadOnlyModel model,
        ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory, 
        IRelationshipImporter relationshipImporter,
        ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator,
        ISageX3FinancialDimensionCalculationExpressionBuilder expressionBuilder,
        IAddCalculationUpdater addCalculationUpdater,
        IQuerySqlGenerator querySqlGenerator,
        ISageX3Dimensions sageX3Dimensions,
        ISageX3DataSourceSchema sageX3Schema)
    {
        this.model = model;
        this.dimensionPipelineResolver = financialDimensionPipelineResolver;
        this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        this.relationshipImporter = relationshipImporter;
        this.sourceNameGenerator = sourceNameGenerator;
        this.expressionBuilder = expressionBuilder;
        this.addCalculationUpdater = addCalculationUpdater;
        this.querySqlGenerator = querySqlGenerator;
        dimensions = sageX3Dimensions;
        this.schema = sageX3Schema;
    }

    public async Task<IDataSourcePipelineUpdaterCandidate> LinkToDimensions(IDataSourcePipelineUpdaterCandidate candidate,
        IConfiguredDataSource dataSource,
        ISageX3AppliedDimensionsProvider selectedDimensions,
        CancellationToken cancellationToken)
    {
        // Exceptions for which AlwaysThrow is true propagate; every other exception is dropped and
        // the original candidate is returned, so a failure leaves the pipeline candidate
        // unchanged.
        try
        {
            if (await ShouldUpdatePipeline(candidate, dataSource, cancellationToken).ConfigureAwait(false))
            {
                // Add dimension linking columns.
                return await AddDimensions(candidate,
                    dataSource, 
                    selectedDimensions, 
                    cancellationToken).ConfigureAwait(false);
            }
        }
        catch (Exception ex) when (!ex.AlwaysThrow())
        {
        }

        return candidate;
    }

    /// <summary>
    /// The dimension table links are fetched only when the table check passes, because &amp;&amp;
    /// short-circuits.
    /// </summary>
    public async Task<bool> ShouldUpdatePipeline(IDataSourcePipelineUpdaterCandidate candidate,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        var pipelineTableId = PipelineTableId(candidate.Pipeline);
        // A null id means the loader is not a data-source table loader; the dimensions table
        // itself and "GDIE" are excluded so they are never linked back to themselves.
        var update = pipelineTableId is not null && pipelineTableId.Table != schema.Dimensions.TableName && pipelineTableId.Table != "GDIE";

        return update && (await LinksToDimensionTable(pipelineTableId!,
            dataSource,
            cancellationToken).ConfigureAwait(false)).Any();
    }

    /// <summary>
    /// Of the six Match handlers only the first, for a data-source table loader, yields a table;
    /// the rest yield null.
    /// </summary>
    private static VirtualTableId? PipelineTableId(IPipeline pipeline)
    {
        return pipeline.Loader.Match(dataSourceTableLoader => dataSourceTableLoader.PrimarySourceTable,
            _ => null,
            _ => null,
            _ => null,
            _ => default,
            _ => null
        );
    }

    private async Task<IEnumerable<TableLink>> LinksToDimensionTable(VirtualTableId pipelineTableId,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        // Matches on table name only, keeping the links whose foreign-key table is the pipeline's
        // primary table.
        return (await dimensions.DimensionTableLinks(dataSource, cancellationToken).ConfigureAwait(false)).Where(l => l.ForeignKeyTable == pipelineTableId.Table);
    }

    private async Task<IDataSourcePipelineUpdaterCandidate> AddDimensions(IDataSourcePipelineUpdaterCandidate candidate,
        IConfiguredDataSource dataSource,
        ISageX3AppliedDimensionsProvider selectedDimensions,
        CancellationToken cancellationToken)
    {
        var dimensions = (await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken)
            .ConfigureAwait(false)).ToList();

        // With no selection, returns before any links are queried.
        if (!dimensions.Any())
        {
            return candidate;
        }

        // The null-forgiving use is sound only because LinkToDimensions calls this after
        // ShouldUpdatePipeline found a non-null table id.
        var pipelineTableId = PipelineTableId(candidate.Pipeline);
        var linksToDimensionTable = await LinksToDimensionTable(pipelineTableId!,
            dataSource,
            cancellationToken).ConfigureAwait(false);

        // Dimensions that yield Maybe.None add no column, so the list can be shorter than the
        // selection.
        var newColumns = dimensions.SelectMany(dimension => LinkToDimension(candidate.Pipeline, dataSource, dimension, linksToDimensionTable)).ToList();

        return candidate.CloneAndAdd(newColumns);
    }

    /// <summary>
    /// Returns None when no hub pipeline exists for the dimension or the calculation's output
    /// column is missing from the pipeline schema; the id is still returned if AddRelationship
    /// later skips the mapping.
    /// </summary>
    private Maybe<ColumnId> LinkToDimension(IPipeline pipeline, IConfiguredDataSource dataSource, SageX3Dimension dimension, IEnumerable<TableLink> linksToDimensionTable)
    {
        var dimensionPipeline = dimensionPipelineResolver.FindPipeline(model, dataSource, dimension);

        if (dimensionPipeline is not null)
        {
            var expression = expressionBuilder.Build(dimension.Code, pipeline.Loader.StagingSchema.Columns, linksToDimensionTable, dataSource);
            // The id is derived from the dimension code, e.g. code "CC" gives "Dimension CC_" plus
            // the marker, so a rerun finds the same calculation and updates it instead of adding a
            // duplicate.
            var calculationSettings = AddOrUpdateCalculation(pipeline, CalculationColumnId(dimension), CalculationColumnName(dimension), expression);
            var column = pipeline.Schema[calculationSettings.OutputColumnId];

            if (column is not null)
            {
                AddRelationship(dimensionPipeline, pipeline, column, dataSource);

                return column.Id;
            }
        }

        return Maybe.None<ColumnId>();
    }

    private IHydratedCalculationSettings AddOrUpdateCalculation(IPipeline pipeline, ColumnId calculationColumnId, DisplayName calculationColumnName, IExpression expression)
    {
        // Always uses the first step; a pipeline with no steps makes First throw, which reaches
        // the catch in LinkToDimensions.
        var step = pipeline.Steps.First();
        var existingCalculation = step.CalculationTransformSettings.GetColumnSettings<IHydratedSqlExpressionCalculationSettings>(calculationColumnId);
        if (existingCalculation is null)
        {
            var calculationSettings = CreateCalculation(calculationColumnId, calculationColumnName);
            addCalculationUpdater.AddCalculation(pipeline, step, calculationSettings);
            // Reads the settings back from the step after adding, so the Expression set below
            // lands on the object the step holds.
            existingCalculation = step.CalculationTransformSettings.GetColumnSettings<IHydratedSqlExpressionCalculationSettings>(calculationSettings.OutputColumnId);
        }

        // The SQL is overwritten on every run, so an existing calculation picks up changed table
        // links.
        existingCalculation.Expression = expression.GenerateSql(querySqlGenerator);

        return existingCalculation;
    }

    /// <summary>
    /// Maps the new local column to the hub pipeline's dimension-code column; returns without
    /// importing anything if that column is absent from the hub's staging schema or from its
    /// pipeline schema.
    /// </summary>
    private void AddRelationship(IPipeline dimensionPipeline, IPipeline pipeline, IColumn newColumn, IConfiguredDataSource dataSource)
    {
        var relationshipState = new CubeRelationshipState(pipelineReferenceStateFactory.CreateReferenceState(dimensionPipeline), null);
        var sourceColumnName = sourceNameGenerator.GetSourceColumnName(schema.Dimensions.Columns.Dimension, dataSource);
        // The generated source name is matched case-insensitively against the hub's staging
        // columns.
        var dimensionsCodeColumn = dimensionPipeline.Loader.StagingSchema.GetColumnByNameIgnoreCase(new DatabaseName(sourceColumnName.Value));
        if (dimensionsCodeColumn is null)
        {
            return;
        }
        var columnInRelatedPipelineSchema = dimensionPipeline.Schema[dimensionsCodeColumn.Id];
        if (columnInRelatedPipelineSchema is null)
        {
            return;
        }
        relationshipState.AddMapping(new RelationshipMapping(new LocalColumnReference(newColumn.Id, newColumn.Name.Display, newColumn.Name.Database),
                new RemoteColumnReference(columnInRelatedPipelineSchema.Id, columnInRelatedPipelineSchema.Name.Display, columnInRelatedPipelineSchema.Name.Database)
            )
        );
        
        relationshipImporter.Import(pipeline, relationshipState);
    }

    /// <summary>
    /// The detected type and the override are both a 15-character string, and the calculation
    /// starts as valid.
    /// </summary>
    private static SqlExpressionCalculationSettings CreateCalculation(ColumnId columnId, DisplayName displayName) =>
        new (columnId, displayName)
        {
            DetectedDataType = new StringDataType(15),
            DataTypeOverride = new StringDataType(15),
            Status = CalculationStatus.Valid,
        };

    private static ColumnId CalculationColumnId(SageX3Dimension dimension) => 
        new ($"Dimension {dimension.Code}_{SageX3FinancialDimensionsHelper.CalculationIdMarker}");

    /// <summary>
    /// The display name uses the dimension's Name, whereas the id uses its Code.
    /// </summary>
    private static DisplayName CalculationColumnName(SageX3Dimension dimension) => new ("Dimension " + dimension.Name);
}
