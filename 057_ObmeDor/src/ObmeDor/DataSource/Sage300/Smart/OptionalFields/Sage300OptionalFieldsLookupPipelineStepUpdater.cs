/*
 * Rebuilds one aggregate step's settings from its input schema and then resets the pipeline keys
 * to the old keys minus OPTFIELD. Each column gets the timestamp aggregation when the provider
 * returns one. Failing that, it gets Group when it is a remaining key, Min when its id equals an
 * optional field name, and no setting otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields;

internal class Sage300OptionalFieldsLookupPipelineStepUpdater (
    IPipeline pipeline,
    IReadOnlyList<string> optionalFields,
    TimestampColumnAggregationProvider timestampColumnAggregationProvider) : ISage300OptionalFieldsLookupPipelineStepUpdater
{
    private readonly IPipeline _pipeline = pipeline;
    private readonly IReadOnlyList<string> _optionalFields = optionalFields;
    private readonly TimestampColumnAggregationProvider _timestampColumnAggregationProvider = timestampColumnAggregationProvider;

    public void Update(IAggregateStep step)
    {
        // ToList materialises the keys, so the list stays fixed after SetPipelineKeys clears the
        // primary key.
        var keyColumns = _pipeline.Keys.Except(new[] { new ColumnId("OPTFIELD") }).ToList();

        // Earlier settings are dropped so every run rebuilds them from the current input columns.
        step.AggregateSettings.ClearSettings();
        step.AggregateSettings.Template = AggregationTemplate.Default;
        foreach (var column in step.InputSchema.Columns)
        {
            var aggregationForColumn = AggregationForColumn(column, keyColumns);

            if (aggregationForColumn is not null)
            {
                step.AggregateSettings.AddSettings(aggregationForColumn);
            }
        }

        SetPipelineKeys(keyColumns);
    }

    private AggregationColumnSettings? AggregationForColumn(IColumn column, IEnumerable<ColumnId> keyColumns)
    {
        return _timestampColumnAggregationProvider.AggregationForTimestampColumn(column) ?? AggregationForNonTimestampColumn(column, keyColumns);
    }

    private AggregationColumnSettings? AggregationForNonTimestampColumn(IColumn column, IEnumerable<ColumnId> keyColumns)
    {
        if (keyColumns.Contains(column.Id))
        {
            return new AggregationColumnSettings(column.Id, ColumnAggregationType.Group);
        }

        // Example: with keys ORDNUM and OPTFIELD and optional field COLOR, ORDNUM is grouped,
        // COLOR takes Min, and OPTFIELD, no longer a key, gets no setting.
        if (_optionalFields.Any(o => o == column.Id.Value))
        {
            return new AggregationColumnSettings(column.Id, ColumnAggregationType.Min);
        }

        return null;
    }

    private void SetPipelineKeys(IReadOnlyList<ColumnId> keyColumns)
    {
        var pipelineSchema = _pipeline.Schema;

        _pipeline.ClearPrimaryKey();
        // The first remaining key becomes the primary key and the rest are passed as further keys;
        // First throws when OPTFIELD was the only key.
        _pipeline.Analytics.SetKeys(
            new LocalColumnReference(pipelineSchema[keyColumns.First()]),
            keyColumns.Skip(1).Select(k => new LocalColumnReference(pipelineSchema[k])));
    }
}
