/*
 * Builds the list of Tabular model columns for one pipeline table. GeneratePipelineColumns
 * collects data columns from analyzed pipeline columns, extra columns that depend on the
 * materialization mode or history settings, DAX calculated columns that join multi-column
 * relationship keys, attribute name columns, and the key columns that relationships use. It then
 * drops any column whose name is taken by a measure and keeps only the first column for each name.
 * The order of concatenation therefore decides which column wins a name clash. Every helper is
 * static and stateless and reads only the arguments passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Ssas.Tabular.DomainModels;
using Pelvazo.Text;

namespace ObmeDor.Ssas.Tabular.ModelGeneration;

public static class ColumnGenerator
{
    public static IReadOnlyList<IModellerColumn> GeneratePipelineColumns(
        IPipeline pipeline,
        IPipelineTableSchema pipelineSchema,
        IReadOnlyList<ICubeRelationship> incomingRelationships,
        ISet<string> measureNames,
        bool measuresHaveNamePriorityInTabular
    )
    {
        // Only columns that pass IsColumnForTabular for this pipeline and its incoming
        // relationships go on to become data columns or name columns.
        var analyzedColumns = new ColumnWithAnalyticsBuilder()
            .Build(pipeline, pipelineSchema)
            .Where(c => c.IsColumnForTabular(pipeline, incomingRelationships))
            .ToArray();

        var dataColumns = CreateDataColumns(
            pipeline, analyzedColumns, measuresHaveNamePriorityInTabular
        ).ToArray();

        // For each attribute-enabled column, its NameColumn is resolved against the schema and
        // added as a data column with the attribute's reporting type. Columns with no NameColumn,
        // or one that does not resolve, are dropped by the null filter.
        var pipelineDataTranslations = analyzedColumns
            .Where(c => c.AttributeAnalytics.Enabled)
            .Select(c => (Analytics: c, Column: c.AttributeAnalytics.NameColumn?.Resolve(pipelineSchema)))
            .Where(c => c.Column != null)
            .Select(c => ModellerDataColumn.FromPipelineAndColumn(pipeline,
                                                                  c.Column!,
                                                                  false,
                                                                  c.Analytics.AttributeAnalytics.ReportingType));

        var calculatedColumns = CreateCalculatedColumns(
            pipeline, pipelineSchema, incomingRelationships
        ).ToArray();

        // Foreign keys of the outgoing relationships that are in use and primary keys of the
        // incoming relationships become attribute-typed data columns flagged true. Because &&
        // binds tighter than ||, a key is kept when it has no analytics entry, or when both its
        // attribute and measure analytics are disabled. The same key column appearing in several
        // mappings is reduced to one by the later DistinctBy.
        var pipelineLimitedReferenceColumns = OutgoingRelationshipColumns(pipeline.CubeRelationships.Where(r => r.IsRelationshipForTabular(pipeline)),
                                                                          pipelineSchema)
                                             .Concat(IncomingRelationshipColumns(incomingRelationships,
                                                                                 pipelineSchema))
                                             .NotNull()
                                             .Where(c => !pipeline.Analytics.ColumnAnalytics.ContainsKey(c.Id)
                                                      || !pipeline.Analytics.ColumnAnalytics[c.Id].AttributeAnalytics.Enabled
                                                      && !pipeline.Analytics.ColumnAnalytics[c.Id].MeasureAnalytics.Enabled)
                                             .Select(c =>
                                                         ModellerDataColumn.FromPipelineAndColumn(pipeline,
                                                                                                  c,
                                                                                                  true,
                                                                                                  ReportingType.Attribute));

        // Precedence on a shared name runs: data columns, then calculated columns, then name
        // columns, then relationship keys. For example, a data column and a key column both named
        // CustomerId leave only the data column. Any name in measureNames is removed before
        // deduplication, so a measure always takes the name.
        return dataColumns
              .Concat(calculatedColumns)
              .Concat(pipelineDataTranslations)
              .Concat(pipelineLimitedReferenceColumns)
              .Where(c => !measureNames.Contains(c.Name))
              .DistinctBy(c => c.Name)
              .ToArray();
    }

    /// <summary>
    /// Gives one data column per analyzed column, followed by any mode-specific supporting columns.
    /// </summary>
    private static IReadOnlyList<ModellerDataColumn> CreateDataColumns(
        IPipeline pipeline,
        IReadOnlyList<IColumnWithAnalytics> columns,
        bool measuresHaveNamePriorityInTabular
    ) =>
        columns.Select(c => ModellerDataColumn.FromPipelineAndColumn(pipeline, c, measuresHaveNamePriorityInTabular))
              .Concat(CreateSupportingDataColumns(pipeline, columns))
              .ToArray();

    private static IReadOnlyList<ModellerDataColumn> CreateSupportingDataColumns(
        IPipeline pipeline, IReadOnlyList<IColumnWithAnalytics> columns
    )
    {
        // Delta-incremental mode is checked first, so history compensating columns are added only
        // for pipelines that are not delta-incremental.
        if (pipeline.MaterializationMode == PipelineMaterializationMode.DeltaIncremental)
        {
            return CreateDeltaColumns(pipeline, columns).ToArray();
        }

        // The pattern match fails when there is no history step or when its reporting settings are
        // of another type, and in that case no supporting columns are added.
        if (new HistoryStepProvider().GetHistoryStep(pipeline)?.ReportingSettings is
            HistoryCompensatingSettings historySettings)
        {
            return CreateCompensatingHistoryColumns(pipeline, historySettings!).ToArray();
        }

        return [];
    }

    private static IEnumerable<ModellerDataColumn> CreateCompensatingHistoryColumns(
        IPipeline pipeline, HistoryCompensatingSettings historySettings
    )
    {
        yield return CreateBaseCompensatedHistoryCountMeasure(pipeline, historySettings);
    }

    /// <summary>
    /// Produces an Int64 column summed by default, with display and database names taken from the
    /// compensating column settings.
    /// </summary>
    private static ModellerDataColumn CreateBaseCompensatedHistoryCountMeasure(
        IPipeline pipeline, HistoryCompensatingSettings historySettings
    ) =>
        new(historySettings.CompensatingColumnSettings.Name.Display.Value,
            DataType.Int64,
            string.Empty,
            pipeline.Id.ToString()!,
            historySettings.CompensatingColumnSettings.Name.Database.Value,
            ColumnDataCategory.Regular,
            true,
            Maybe.None<string>(),
            AggregateFunction.Sum,
            false,
            false);

    /// <summary>
    /// Yields the delta attribute columns first, then the revision and compensating columns. These
    /// two columns carry the same fixed names that GenerateDeltaKeyCompositeColumn refers to.
    /// </summary>
    private static IEnumerable<ModellerDataColumn> CreateDeltaColumns(
        IPipeline pipeline, IEnumerable<IColumnWithAnalytics> columns
    )
    {
        foreach (var c in CreateDeltaAttributeColumns(columns))
        {
            yield return c;
        }

        yield return CreateDeltaRevisionColumn(pipeline);
        yield return CreateBaseCompensatedDeltaCountMeasure(pipeline);
    }

    /// <summary>
    /// Only columns with both attribute and measure analytics enabled get a delta attribute column.
    /// </summary>
    private static IEnumerable<ModellerDataColumn> CreateDeltaAttributeColumns(IEnumerable<IColumnWithAnalytics> columns) =>
        columns
           .Where(c => c.AttributeAnalytics.Enabled && c.MeasureAnalytics.Enabled)
           .Select(ModellerDataColumn.DeltaAttributeColumn);

    /// <summary>
    /// The revision column uses the same fixed name for display and storage and has no default
    /// aggregation, unlike the compensating column, which is summed.
    /// </summary>
    private static ModellerDataColumn CreateDeltaRevisionColumn(IPipeline pipeline) =>
        new("Pelvazo_RevisionId",
            DataType.Int64,
            string.Empty,
            pipeline.Id.ToString()!,
            "Pelvazo_RevisionId",
            ColumnDataCategory.Regular,
            true,
            (string?)null,
            AggregateFunction.None,
            false,
            false);

    private static ModellerDataColumn CreateBaseCompensatedDeltaCountMeasure(IPipeline pipeline) =>
        new("Pelvazo_Compensating",
            DataType.Int64,
            string.Empty,
            pipeline.Id.ToString()!,
            "Pelvazo_Compensating",
            ColumnDataCategory.Regular,
            true,
            Maybe.None<string>(),
            AggregateFunction.Sum,
            false,
            false);

    /// <summary>
    /// A composite column is made only for relationships with more than one mapping. Local
    /// composites cover this table's in-use outgoing relationships, and remote composites cover its
    /// incoming relationships. Single-mapping relationships get no calculated column here.
    /// </summary>
    private static IEnumerable<IModellerColumn> CreateCalculatedColumns(
        IPipeline pipeline, IPipelineTableSchema pipelineSchema, IReadOnlyList<ICubeRelationship> incomingRelationships
    )
    {
        foreach (var c in pipeline.CubeRelationships.Where(r => r.IsRelationshipForTabular(pipeline)
                                                             && r.Mappings.Count > 1))
        {
            yield return ModellerLocalCompositeCalculatedColumn(c,
                                                                pipelineSchema,
                                                                pipeline.GetTabularTableName());
        }

        foreach (var c in incomingRelationships.Where(r => r.Mappings.Count > 1))
        {
            yield return ModellerRemoteCompositeCalculatedColumn(c,
                                                                 pipelineSchema,
                                                                 pipeline.GetTabularTableName());
        }

        if (pipeline.MaterializationMode == PipelineMaterializationMode.DeltaIncremental)
        {
            yield return GenerateDeltaKeyCompositeColumn(pipeline);
        }
    }

    /// <summary>
    /// Joins the display names of the cube key columns with the revision and compensating columns.
    /// With keys Id and Region on table T, the expression is 'T'[Id] &amp;"_"&amp; 'T'[Region]
    /// &amp;"_"&amp; 'T'[Pelvazo_RevisionId] &amp;"_"&amp; 'T'[Pelvazo_Compensating].
    /// </summary>
    private static IModellerColumn GenerateDeltaKeyCompositeColumn(IPipeline pipeline)
    {
        var columnsToBeHashed = pipeline.CubeKeyColumns()
                                        .Select(c => c.Name.Display.Value);

        var allColumns = columnsToBeHashed
                        .Append("Pelvazo_RevisionId")
                        .Append("Pelvazo_Compensating")
                        .ToArray();

        return new ModellerCalculatedColumn(
            allColumns.GetCompositeColumnName(),
            GetCompositeColumnExpression(allColumns, pipeline.GetTabularTableName()),
            true
        );
    }

    private static IModellerColumn ModellerLocalCompositeCalculatedColumn(ICubeRelationship relationship,
                                                                          IPipelineTableSchema schema,
                                                                          string tableName) =>
        new ModellerCalculatedColumn(
            relationship.GetLocalCompositeColumnNameFromRelationship(schema),
            GetCompositeColumnExpression(relationship.GetLocalColumns(schema), tableName),
            true
        );

    private static IModellerColumn ModellerRemoteCompositeCalculatedColumn(ICubeRelationship relationship,
                                                                           IPipelineTableSchema schema,
                                                                           string tableName) =>
        new ModellerCalculatedColumn(
            relationship.GetRemoteCompositeColumnNameFromRelationship(schema),
            GetCompositeColumnExpression(relationship.GetRemoteColumns(schema), tableName),
            true
        );

    /// <summary>
    /// Each column becomes 'table'[column], with single quotes in the table name and closing
    /// brackets in the column name doubled, so table O'Brien and column a]b give 'O''Brien'[a]]b].
    /// The parts are joined with a "_" text separator. An empty column list gives an empty string.
    /// </summary>
    private static string GetCompositeColumnExpression(IEnumerable<string> columns, string tableName) =>
        string.Join(" &\"_\"& ",
                    columns.Select(c => $"'{tableName.EscapeByDoubling("'")}'[{c.EscapeByDoubling("]")}]"));

    /// <summary>
    /// This table is the target of incoming relationships, so each mapping's primary key is
    /// resolved against this pipeline's schema. Results that do not resolve are removed later by
    /// NotNull.
    /// </summary>
    private static IEnumerable<IColumn> IncomingRelationshipColumns(
        IEnumerable<ICubeRelationship> incomingRelationships, IPipelineTableSchema pkPipelineSchema
    ) =>
        incomingRelationships.SelectMany(r => r.Mappings
                                               .Select(m => m.PrimaryKey.Resolve(pkPipelineSchema)));

    /// <summary>
    /// This table is the source of outgoing relationships, so each mapping's foreign key is
    /// resolved against its own schema. The caller removes unresolved results.
    /// </summary>
    private static IEnumerable<IColumn> OutgoingRelationshipColumns(
        IEnumerable<ICubeRelationship> outgoingRelationships, IPipelineTableSchema fkPipelineSchema
    ) =>
        outgoingRelationships.SelectMany(r => r.Mappings
                                               .Select(m => m.ForeignKey.Resolve(fkPipelineSchema)));
}
