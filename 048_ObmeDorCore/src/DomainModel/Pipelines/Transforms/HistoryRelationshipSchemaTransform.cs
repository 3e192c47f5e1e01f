/*
 * Extends a pipeline's schema with lookup columns for relationships that point to a history
 * pipeline. Only cube relationships with a history revision inference column that the judge
 * accepts are used. For each one, the primary-key pipeline's history step supplies a revision
 * column and, depending on its reporting settings, a compensating or snapshot-date column. Names
 * come from the lookup-name service, and data types come from the primary-key pipeline's columns.
 * Input columns keep their order and the lookups are appended after them.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

[SingleInstance(As = new[] { typeof(IHistoryRelationshipSchemaTransform) })]
public class HistoryRelationshipSchemaTransform : IHistoryRelationshipSchemaTransform
{
    private IHistoryRelationshipJudge _historyRelationshipJudge;
    private IHistoryStepProvider _historyStepProvider;
    private IHistoryRelationshipLookupColumnNames _lookupColumnNames;

    public HistoryRelationshipSchemaTransform(
        IHistoryRelationshipJudge historyRelationshipJudge,
        IHistoryStepProvider historyStepProvider,
        IHistoryRelationshipLookupColumnNames relationshipLookupColumnNames)
    {
        _historyRelationshipJudge = historyRelationshipJudge;
        _historyStepProvider = historyStepProvider;
        _lookupColumnNames = relationshipLookupColumnNames;
    }

    public IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema)
    {
        // Both filters run before SelectMany, so the judge never sees a relationship without a
        // revision inference column.
        IEnumerable<IColumn> relationshipLookupColumns = pipeline.CubeRelationships
            .Where(r => r.HistoryRevisionInferenceColumn != null)
            .Where(_historyRelationshipJudge.IsRelationshipToHistoryPipeline)
            .SelectMany(CreateRelationshipLookups);

        return new PipelineTableSchema(inputSchema.Columns.Concat(relationshipLookupColumns));
    }

    private IEnumerable<IColumn> CreateRelationshipLookups(ICubeRelationship relationship)
    {
        // Column ids in the step's settings refer to the primary-key pipeline's schema, so every
        // lookup resolves against pkSchema and not the input schema.
        IPipeline pkPipeline = relationship.ResolvePrimaryKey();
        var step = _historyStepProvider.GetHistoryStep(pkPipeline);
        var pkSchema = pkPipeline.Schema;

        IColumn revisionColumn = pkSchema[step.HistorySettings.RevisionColumnSettings.OutputColumnId];
        // If the revision column id is not in the primary-key schema, no revision lookup is
        // emitted.
        if (revisionColumn != null)
        {
            yield return new Column(new DisplayName(_lookupColumnNames.GetRevisionColumnName(relationship)), revisionColumn.DataType);
        }

        // SCD reporting adds no second column. Compensating and snapshotting settings add one only
        // when their column settings exist and the id resolves in the primary-key schema;
        // otherwise the result is null.
        var d = step.ReportingSettings.Match(
            scdSettings: scdSettings => null as Column,
            compensatingSettings: compensatingSettings => compensatingSettings.CompensatingColumnSettings?.OutputColumnId
                    .Safe(id => pkSchema[id])
                    .Safe(column => new Column(new DisplayName(_lookupColumnNames.GetCompensatingColumnName(relationship)), column.DataType)),
            snapshottingSettings => snapshottingSettings.SnapshotDateColumnSettings?.OutputColumnId
                    .Safe(id => pkSchema[id])
                    .Safe(column => new Column(new DisplayName(_lookupColumnNames.GetSnapshotDateColumnName(relationship)), column.DataType))
            );

        // Each relationship therefore adds zero, one or two columns.
        if (d != null)
        {
            yield return d;
        }
    }
}
