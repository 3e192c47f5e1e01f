/*
 * Maps a pipeline's analytics settings into flat Copilot records: one part for measure groups and
 * one for dimensions, with the dimension part holding one entry per hierarchy. Each mapper checks
 * the Enabled flag first. A disabled section keeps Enabled false and nulls its setting fields, so
 * its stored settings are not passed on. Names and descriptions go through
 * LocalizableStringSerializer.
 */
using System.Linq;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public static class PipelineAnalyticsSerializer
    {
        public static CPipelineAnalytics SerializedPipelineAnalytics(SPipeline pipeline) => new
        (
            SerializedMeasureGroupAnalytics(pipeline.Analytics.MeasureGroupAnalytics),
            SerializedDimensionAnalytics(pipeline.Analytics.DimensionAnalytics)
        );



        /// <summary>
        /// When enabled, the count measure name is reduced to its first translation, or to UNKNOWN
        /// if it is null.
        /// </summary>
        private static CPipelineMeasureGroupAnalytics SerializedMeasureGroupAnalytics(SMeasureGroupAnalytics analytics) => !analytics.Enabled ?
            new(Enabled: false, null, null) : new(
                Enabled: true,
                AddCountMeasure: analytics.AddCountMeasure,
                CountMeasureName: LocalizableStringSerializer.SerializedLocalizableString(analytics.CountMeasureName));


        private static CPipelineDimensionAnalytics SerializedDimensionAnalytics(SDimensionAnalytics analytics) => !analytics.Enabled ?
            new(Enabled: false, null, null, null) : new
            (
                Enabled: true,
                LiteMode: analytics.LiteMode,
                DimensionType: analytics.DimensionType,
                analytics.Hierarchies.Select(SerializedHierarchyAnalytics).ToArray()
            );

        /// <summary>
        /// Unlike the other mappers, a disabled hierarchy still carries its name and description;
        /// only ForceNatural and the levels are nulled. Levels with no column id are dropped, so
        /// the level array can be shorter than the stored list.
        /// </summary>
        private static CHierarchyAnalytics SerializedHierarchyAnalytics(SHierarchyAnalytics hierarchy) => !hierarchy.Enabled ?
            new(
                Name: LocalizableStringSerializer.SerializedLocalizableString(hierarchy.Name),
                Description: LocalizableStringSerializer.SerializedLocalizableString(hierarchy.Description),
                Enabled: false,
                null, null
            ) : new
            (
                Name: LocalizableStringSerializer.SerializedLocalizableString(hierarchy.Name),
                Description: LocalizableStringSerializer.SerializedLocalizableString(hierarchy.Description),
                Enabled: true,
                hierarchy.ForceNatural,
                hierarchy.Levels.Where(level => level?.ColumnId?.Value != null).Select(level => new CHierarchyLevel(level.ColumnId!.Value)).ToArray()
            );
    }
}
