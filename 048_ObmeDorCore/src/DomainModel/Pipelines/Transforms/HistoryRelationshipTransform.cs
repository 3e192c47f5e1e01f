/*
 * Adds history lookups to a pipeline's query, for both full and incremental builds. It takes every
 * relationship that names a history revision inference column and that the judge says points at a
 * history pipeline. For each one it left-joins the target pipeline's warehouse table, built from
 * that pipeline's history step, and selects the target's revision column, plus a compensating or
 * snapshot-date column depending on the reporting settings. Schema derivation is handed entirely
 * to the injected schema transform. When no relationship qualifies, both query methods return
 * null, so callers must treat null as "no lookup step needed".
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Lookup;
using Core.Relational;
using DomainModel.Parameters;
using DomainModel.Pipelines.Results;
using DomainModel.Pipelines.Steps;
using Steps;
using Helpers;
using Pelvazo.Primitives;
using Settings;
using SqlGraph;
using Pelvazo.Collections;

[SingleInstance(As = new[] { typeof(IHistoryRelationshipTransform) })]
public class HistoryRelationshipTransform : IHistoryRelationshipTransform
{
    public HistoryRelationshipTransform(
        IHistoryStepProvider historyStepProvider,
        IHistoryRelationshipLookupColumnNames relationshipLookupColumnNames,
        IRelationshipJoinConstraintBuilder constraintBuilder,
        IHistoryRelationshipJudge historyRelationshipJudge,
        IHistoryRelationshipSchemaTransform schemaTransform)
    {
        this.historyStepProvider = historyStepProvider;
        this.relationshipLookupColumnNames = relationshipLookupColumnNames;
        this.constraintBuilder = constraintBuilder;
        this.historyRelationshipJudge = historyRelationshipJudge;
        this.schemaTransform = schemaTransform;
    }

    public IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema)
    {
        // The output schema is not worked out here; it comes wholly from the injected schema
        // transform, so the lookup columns added below have to agree with what that transform
        // declares.
        return schemaTransform.GetSchema(pipeline, inputSchema);
    }

    public IQuerySql GenerateQuery(
        IPipeline pipeline,
        IPipelineTableSchema inputSchema,
        ITableId sourceTable,
        ITableIdGenerator tableIdGenerator,
        IPipelineParametersProvider pipelineParametersProvider)
    {
        // A full build reads straight from the stored source table, which is wrapped as the select
        // source.
        return GenerateHistoryColumnLookupsQuery(
            new QTable(sourceTable), pipeline, inputSchema, tableIdGenerator, pipelineParametersProvider);
    }

    public IQuerySql GenerateIncrementalQuery(
        ISelectSource sourceQuery,
        IPipeline pipeline,
        IPipelineTableSchema inputSchema,
        ITableIdGenerator tableIdGenerator,
        IPipelineParametersProvider pipelineParametersProvider)
    {
        // Incremental builds read from an upstream query instead of a table. Passing true enables
        // the lookup-timestamp pass-through further down.
        IQuerySql incrementalQuery = GenerateHistoryColumnLookupsQuery(
            sourceQuery, pipeline, inputSchema, tableIdGenerator, pipelineParametersProvider, true);
        return incrementalQuery;
    }

    private IQuerySql GenerateHistoryColumnLookupsQuery(
        ISelectSource selectSource,
        IPipeline pipeline,
        IPipelineTableSchema inputSchema,
        ITableIdGenerator tableIdGenerator,
        IPipelineParametersProvider pipelineParametersProvider,
        bool incrementalQuery = false)
    {
        // A relationship qualifies only if it has an inference column and targets a history
        // pipeline. Relationships that fail either filter are left out of the query entirely.
        List<ICubeRelationship> relationships = pipeline.CubeRelationships
                                                        .Where(r => r.HistoryRevisionInferenceColumn != null)
                                                        .Where(historyRelationshipJudge.IsRelationshipToHistoryPipeline)
                                                        .ToList();
        if (relationships.None())
        {
            return null;
        }

        QSelect query = new QSelect(selectSource);
        // Every input column is re-selected from the source with its SQL type, so the lookup
        // columns are appended after the original row.
        query.AddColumns(inputSchema.Columns.Select(
            c => CreateQColumn(c, selectSource)));

        foreach (ICubeRelationship relationship in relationships)
        {
            AddJoinToPrimaryKey(
                query,
                relationship,
                pipeline,
                selectSource,
                tableIdGenerator,
                pipelineParametersProvider);
        }

        // The timestamp is copied through only when three conditions all hold: this is an
        // incremental build, the source is itself a query, and the input schema does not already
        // carry that column. If the source query has no such column, FirstOrNone yields nothing
        // and no column is added.
        if (incrementalQuery && selectSource is IQuerySql querySql &&
            inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
        {
            // We include lookup timestamp column if data set is incremental and if input data doesn't already contain
            // that column since that would mean there are nested lookup query tables.
            querySql.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                    .Do(c => query.AddColumn(
                            new QColumn(c.ColumnName) { Table = selectSource }));
        }

        return query;
    }

    private void AddJoinToPrimaryKey(
        QSelect query,
        ICubeRelationship relationship,
        IPipeline fkPipeline,
        ISelectSource fkTable,
        ITableIdGenerator tableIdGenerator,
        IPipelineParametersProvider pipelineParametersProvider)
    {
        IPipelineTableSchema fkTableSchema = fkPipeline.Schema;
        // Parameters are resolved against the foreign-key side pipeline; they are used only by the
        // inferred history constraint below.
        ParameterResolver parameterResolver =
            new ParameterResolver(pipelineParametersProvider.ParametersFor(fkPipeline));

        IPipeline pkPipeline = relationship.ResolvePrimaryKey();
        IPipelineTableSchema pkSchema = pkPipeline.Schema;
        // The alias includes the relationship id, so two relationships targeting the same pipeline
        // produce separately named joins that do not collide.
        QTable pkTable = new QTable(tableIdGenerator.CreateWarehouseTableId(pkPipeline))
        {
            ExplicitAlias = $"Relationship_{relationship.Id.Value}",
        };

        IHistoryStep historyStep = historyStepProvider.GetHistoryStep(pkPipeline);

        // A left outer join keeps every source row, so rows with no matching history revision
        // still appear, with null lookup columns.
        var joinStatement = new QJoin(pkTable, QJoinType.LeftOuter);
        foreach (ICubeRelationshipMapping mapping in relationship.Mappings)
        {
            // There is one equality constraint per key mapping, and all of them are ANDed onto the
            // same join.
            joinStatement.AddConstraint(constraintBuilder.CreateConstraint(
                mapping, fkTableSchema, pkSchema, fkTable, pkTable));
        }

        // On top of the key mappings, this constraint uses the pipeline parameters to pick the
        // matching history revision instead of every revision.
        joinStatement.AddConstraint(constraintBuilder.CreateInferredHistoryMappingConstraint(
            relationship, fkTableSchema, pkSchema, fkTable, pkTable, historyStep, parameterResolver));

        // The revision column is looked up on the target schema by the output id set in the
        // history step. It is selected under a per-relationship name so several lookups can sit
        // side by side.
        IColumn revisionColumn = pkSchema[historyStep.HistorySettings.RevisionColumnSettings.OutputColumnId];
        query.AddColumn(new QColumn(
            revisionColumn.Name.Database.Value,
            relationshipLookupColumnNames.GetRevisionColumnName(relationship))
        {
            Table = pkTable,
        });

        // Only the compensating and snapshotting variants add a column; the first variant adds
        // nothing beyond the revision column.
        historyStep.ReportingSettings.Switch(
            _ => { },
            compensatingSettings =>
            {
                // An extra column is selected only when the settings are present; when they are
                // missing, the lambda returns without adding anything.
                IColumn compensatingColumn = compensatingSettings.CompensatingColumnSettings == null
                    ? null
                    : pkSchema[compensatingSettings.CompensatingColumnSettings.OutputColumnId];
                if (compensatingColumn == null)
                {
                    return;
                }

                query.AddColumn(new QColumn(
                    compensatingColumn.Name.Database.Value,
                    relationshipLookupColumnNames.GetCompensatingColumnName(relationship))
                {
                    Table = pkTable,
                });
            },
            snapshottingSettings =>
            {
                // The snapshot date column follows the same pattern and is skipped when no
                // snapshot-date settings exist.
                IColumn snapshotDateColumn = snapshottingSettings.SnapshotDateColumnSettings == null
                    ? null
                    : pkSchema[snapshottingSettings.SnapshotDateColumnSettings.OutputColumnId];
                if (snapshotDateColumn == null)
                {
                    return;
                }

                query.AddColumn(new QColumn(
                        snapshotDateColumn.Name.Database.Value,
                        relationshipLookupColumnNames.GetSnapshotDateColumnName(relationship))
                    {
                        Table = pkTable,
                    });
            });

        // The join is attached only after all of its constraints and selected columns are set up.
        query.AddJoinStatement(joinStatement);
    }

    private static QColumn CreateQColumn(IColumn column, ISelectSource table)
    {
        var result = new QColumn(column.Name.Database.Value) { DataType = column.DataType.ToSqlDataType() };
        result.Table = table;
        return result;
    }

    private readonly IHistoryStepProvider historyStepProvider;
    private readonly IHistoryRelationshipLookupColumnNames relationshipLookupColumnNames;
    private readonly IRelationshipJoinConstraintBuilder constraintBuilder;
    private readonly IHistoryRelationshipJudge historyRelationshipJudge;
    private readonly IHistoryRelationshipSchemaTransform schemaTransform;
}
