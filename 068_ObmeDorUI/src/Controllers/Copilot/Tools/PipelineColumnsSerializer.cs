/*
 * Builds the Copilot view of a pipeline's output columns, each with its database name, its data
 * type and, optionally, its semantic-layer analytics. Column analytics are indexed by column id
 * once and then joined to the schema columns by id. Columns without an id are skipped. Disabled
 * measure or attribute analytics are sent with only Enabled false.
 */
using System.Linq;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public static class PipelineColumnsSerializer
    {
        public static CColumnWithAnalytics[] SerializedOutputColumns(SPipeline pipeline, bool includeAnalytics)
        {
            // ToDictionary throws on a duplicate column id, so two analytics entries for one
            // column make the whole call fail.
            var analyticsLookup = pipeline.Analytics.ColumnAnalytics.Where(a => a?.ColumnId?.Value != null).ToDictionary(a => a.ColumnId!.Value);

            return pipeline.Schema.Columns.Where(c => c?.Id?.Value != null).Select(Column).ToArray();

            // Analytics are attached only when includeAnalytics is true and an entry with the same
            // id exists; otherwise they are null for that column.
            CColumnWithAnalytics Column(SColumn column) => SerializedColumnWithAnalytics(column, includeAnalytics && analyticsLookup.TryGetValue(column.Id!.Value, out var a) ? a : null);
        }


        private static CColumnWithAnalytics SerializedColumnWithAnalytics(SColumn column, SColumnAnalytics? analytics) => new
        (
            ColumnId: column.Id!.Value,
            ColumnDatabaseName: DatabaseObjectNameSerialization.SerializedDatabaseObjectName(column.Name),
            ColumnDataType:  DataTypeSerialization.SerializedDataType(column.DataType),
            Analytics: analytics.Safe(a => new CColumnSemanticLayerConfiguration(SerializedMeasureAnalytics(a.MeasureAnalytics), SerializedAttributeAnalytics(a.AttributeAnalytics)))
        );

        private static CColumnMeasureAnalytics SerializedMeasureAnalytics(SMeasureAnalytics analytics) => !analytics.Enabled ?
            new(Enabled: false, null, null, null, null) : new
            (
                Enabled: true,
                AggregationType: analytics.AggregationType,
                FormatString: analytics.FormatString,
                IsHidden: analytics.IsHidden,
                Name: analytics.Name
            );

        /// <summary>
        /// When enabled, referenced columns are passed on by id only, and caption columns by name.
        /// </summary>
        private static CColumnAttributeAnalytics SerializedAttributeAnalytics(SAttributeAnalytics analytics) => !analytics.Enabled ?
            new(Enabled: false, null, null, null, null, null, null, null, null) : new
            (
                Enabled: true,
                AttributeType: analytics.AttributeType,
                AttributeDisplayType: analytics.AttributeDisplayType,
                NameColumnId: analytics.NameColumn.Safe(c => c.ColumnId!.Value),
                OrderByColumnId: analytics.OrderByAttribute.Safe(c => c.ColumnId!.Value),
                OrderBy: analytics.OrderBy,
                PropertyOfColumnId: analytics.PropertyOf.Safe(c => c.ColumnId!.Value),
                AdditionalKeyColumns: analytics.AdditionalKeyColumns.Select(columnReference => columnReference.ColumnId!.Value).ToArray(),
                CaptionColumns: analytics.CaptionColumns.Select(c => c.ColumnName).ToArray()
            );
    }
}
