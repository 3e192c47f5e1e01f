/*
 * Turns a serialized pipeline's schema columns into column records, each optionally paired with
 * that column's semantic-layer analytics, which are looked up by column id.
 * SerializedOutputColumns builds the lookup, then maps every schema column through
 * SerializedColumnWithAnalytics, which uses the measure and attribute helpers to write the
 * configuration.
 */
using System.Linq;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class PipelineColumnsSerializer
{
    public static CColumnWithAnalytics[] SerializedOutputColumns(this SPipeline pipeline, bool includeAnalytics)
    {
        // Analytics entries with a null column id are skipped. ToDictionary throws if two
        // remaining entries share an id.
        var analyticsLookup = pipeline.Analytics.ColumnAnalytics
            .Where(a => a?.ColumnId?.Value is not null)
            .ToDictionary(a => a.ColumnId.Value);

        // The output follows schema column order, and columns with a null id are dropped.
        return pipeline.Schema.Columns
            .Where(c => c?.Id?.Value is not null)
            .Select(column =>
            {
                // When includeAnalytics is false, or the column has no analytics entry, null is
                // passed on as its analytics.
                var analytics = includeAnalytics && analyticsLookup.TryGetValue(column.Id.Value, out var a)
                    ? a
                    : null;
                return SerializedColumnWithAnalytics(column, analytics);
            })
            .ToArray();
    }

    private static CColumnWithAnalytics SerializedColumnWithAnalytics(SColumn column, SColumnAnalytics analytics)
    {
        return new CColumnWithAnalytics()
        {
            ColumnId = column.Id.Value,
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(column.Name),
            DataType = DataTypeSerialization.SerializedDataType(column.DataType),
            SemanticLayerConfiguration = analytics.Safe(a => new CColumnSemanticLayerConfiguration()
            {
                MeasureConfiguration = SerializedMeasureAnalytics(a.MeasureAnalytics),
                AttributeConfiguration = SerializedAttributeAnalytics(a.AttributeAnalytics)
            }),
        };
    }

    private static CColumnMeasureAnalytics SerializedMeasureAnalytics(SMeasureAnalytics analytics)
    {
        // A disabled measure becomes the shared Disabled value, and its other fields are not
        // carried.
        if (!analytics.Enabled)
        {
            return CColumnMeasureAnalytics.Disabled;
        }

        return new CColumnMeasureAnalytics()
        {
            Enabled = true,
            AggregationType = analytics.AggregationType,
            FormatString = analytics.FormatString,
            IsHidden = analytics.IsHidden,
            Name = analytics.Name
        };
    }

    private static CColumnAttributeAnalytics SerializedAttributeAnalytics(SAttributeAnalytics analytics)
    {
        // Key column ids are gathered before the enabled check, so they are kept even for a
        // disabled attribute.
        var additionalKeyColumns = analytics.AdditionalKeyColumns
            .Select(static columnReference => columnReference.ColumnId.Value)
            .ToArray();

        if (!analytics.Enabled)
        {
            return CColumnAttributeAnalytics.Disabled(additionalKeyColumns);
        }

        return new CColumnAttributeAnalytics()
        {
            Enabled = true,
            AttributeType = analytics.AttributeType,
            AttributeDisplayType = analytics.AttributeDisplayType,
            NameColumn = analytics.NameColumn.Safe(static c => c.ColumnId.Value),
            OrderByAttribute = analytics.OrderByAttribute.Safe(static c => c.ColumnId.Value),
            OrderBy = analytics.OrderBy,
            PropertyOf = analytics.PropertyOf.Safe(static c => c.ColumnId.Value),
            AdditionalKeyColumns = additionalKeyColumns,
        };
    }
}
