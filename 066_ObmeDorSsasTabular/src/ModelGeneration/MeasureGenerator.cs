/*
 * Builds the DAX measures for one table of a pipeline. Each measure column gets a plain measure,
 * or a hidden "Difference" base measure if the history step treats it as compensated. Authored DAX
 * measures are then appended. When the history step has HistoryCompensatingSettings, each
 * compensated column also gets a visible running-total measure over that base measure. An optional
 * row-count measure follows, and the list is reduced to one measure per name. The priority flag is
 * passed through to every name and column reference, so all measures follow the same naming rule.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Ssas.Tabular.DomainModels;
using Pelvazo.Primitives;
using Pelvazo.Text;

#pragma warning disable 1591

namespace ObmeDor.Ssas.Tabular.ModelGeneration
{
    public static class MeasureGenerator
    {
        public static IReadOnlyList<ModellerMeasure> GenerateMeasures(IPipeline pipeline, IPipelineTableSchema pipelineTableSchema, string tableName, bool measuresHaveNamePriorityInTabular)
        {
            // With the measure group disabled, no measures are produced at all, not even DAX or
            // count measures.
            return pipeline.Analytics.MeasureGroupEnabled ? 
                GenerateModellerMeasures(pipeline,pipelineTableSchema,tableName,measuresHaveNamePriorityInTabular) : 
                new List<ModellerMeasure>();
        }

        private static List<ModellerMeasure> GenerateModellerMeasures(IPipeline pipeline, IPipelineTableSchema pipelineTableSchema, string tableName, bool measuresHaveNamePriorityInTabular)
        {
            // One provider instance is shared by the compensation checks and the settings lookup
            // below, so both see the same history step.
            var historyStepProvider = new HistoryStepProvider();
            var historyStepMeasure = new HistoryStepCompensatedMeasures(historyStepProvider);
            var measures = pipeline.Measures(pipelineTableSchema).Select(c =>
                historyStepMeasure.IsCompensatedMeasure(pipeline, c)
                    ? GenerateBaseHistoryMeasure(c, tableName, pipeline, measuresHaveNamePriorityInTabular)
                    : GenerateMeasure(c, tableName, pipeline, measuresHaveNamePriorityInTabular))
                .Concat(pipeline.DaxMeasures().Select(GenerateDaxMeasure)).ToList();

            // The settings are also passed to the count measure, so a null here means neither
            // compensated measures nor a compensated count.
            var compensatingColumnSettings = historyStepProvider.GetHistoryStep(pipeline)?.ReportingSettings as
                                                 HistoryCompensatingSettings;
            if (compensatingColumnSettings != null)
            {
                // Compensated columns get a second measure under the plain qualified name, which
                // refers to the hidden base measure added above. If the settings are absent, only
                // the hidden base measure exists for them.
                measures.AddRange(pipeline.Measures(pipelineTableSchema).Where(m=>historyStepMeasure.IsCompensatedMeasure(pipeline, m)).Select(m=>GenerateCompensatedMeasure(m, tableName, pipeline, measuresHaveNamePriorityInTabular)));
            }

            if (pipeline.Analytics.CountMeasureEnabled)
            {
                measures.Add(GenerateCountMeasure(pipeline, tableName, compensatingColumnSettings));
            }

            // Names can collide between generated, DAX and count measures. Only one measure per
            // name is returned.
            return measures.DistinctBy(c => c.Name).ToList();
        }

        private static ModellerMeasure GenerateMeasure(IColumnWithAnalytics column, string tableName,
            IPipeline pipeline, bool measuresHaveNamePriorityInTabular)
        {
            return new ModellerMeasure(
                GetQualifiedMeasureName(column, tableName, measuresHaveNamePriorityInTabular),
                GenerateMeasureExpression(pipeline, column, tableName, measuresHaveNamePriorityInTabular),
                column.MeasureAnalytics.FormatString, column.MeasureAnalytics.IsHidden, column.Id.ToString(), pipeline.ColumnDescriptions.GetMasterTranslation(column.Id));
        }

        /// <summary>
        /// Same expression as a plain measure but always hidden and named with a " Difference"
        /// suffix, so the running-total measure can use it while users see only that total.
        /// </summary>
        private static ModellerMeasure GenerateBaseHistoryMeasure(IColumnWithAnalytics column, string tableName,
            IPipeline pipeline, bool measuresHaveNamePriorityInTabular)
        {
            return new ModellerMeasure(GetBaseHistoryMeasureName(column, tableName, measuresHaveNamePriorityInTabular),
                GenerateMeasureExpression(pipeline, column, tableName, measuresHaveNamePriorityInTabular),
                column.MeasureAnalytics.FormatString, true, column.Id.ToString(), 
                pipeline.ColumnDescriptions.GetMasterTranslation(column.Id));
        }

        /// <summary>
        /// A table reference is put in single quotes and a column reference in square brackets,
        /// e.g. SUM('Sales'[Amount]).
        /// </summary>
        private static string GenerateMeasureExpression(IPipeline pipeline, IColumnWithAnalytics column,
            string tableName, bool measuresHaveNamePriorityInTabular)
        {
            // Doubling "]" keeps a name like "Net]Value" valid inside the brackets as
            // "Net]]Value".
            var escapedColumnName = ModellerDataColumn
                .ColumnName(pipeline, column, measuresHaveNamePriorityInTabular).EscapeByDoubling("]");
            switch (column.MeasureAnalytics.AggregationType)
            {
                // Snapshot values are not additive over time, so the max variant takes the last
                // non-blank value instead of aggregating.
                case MeasureAggregationType.SnapshotMax:
                    return $"LASTNONBLANK('{tableName}'[{escapedColumnName}], 1)";
                case MeasureAggregationType.SnapshotSum:
                    return $"SUM('{tableName}'[{escapedColumnName}])";
                // Relies on the enum name matching a DAX function: Sum gives SUM(...),
                // DistinctCount gives DISTINCTCOUNT(...).
                default:
                    return
                        $"{column.MeasureAnalytics.AggregationType.ToString().ToUpper()}('{tableName}'[{escapedColumnName}])";
            }

        }

        private static ModellerMeasure GenerateCompensatedMeasure(IColumnWithAnalytics column,
            string tableName, IPipeline pipeline, bool measuresHaveNamePriorityInTabular)
        {
            return new ModellerMeasure(
                GetQualifiedMeasureName(column, tableName, measuresHaveNamePriorityInTabular),
                GenerateCompensatedMeasureExpression(column, tableName, measuresHaveNamePriorityInTabular),
                column.MeasureAnalytics.FormatString, false, column.Id.ToString(), pipeline.ColumnDescriptions.GetMasterTranslation(column.Id));
        }

        private static string GenerateCompensatedMeasureExpression(
            IColumnWithAnalytics column, string tableName, bool measuresHaveNamePriorityInTabular)
        {
            var baseMeasureName = GetBaseHistoryMeasureName(column, tableName, measuresHaveNamePriorityInTabular);
            // Sums base differences over every date up to the latest date in context, using the
            // revision-date relationship, to give a running total; it relies on a 'Date' table
            // with a [Date Key] column and a Pelvazo_RevisionDate column.
            return $"CALCULATE('{tableName}'[{baseMeasureName}],FILTER(ALL('Date'),'Date'[Date Key] <= MAX('Date'[Date Key])), USERELATIONSHIP('{tableName}'[Pelvazo_RevisionDate], 'Date'[Date Key]))";
        }

        /// <summary>
        /// Name and expression are used verbatim. The measure is never hidden and has no
        /// description.
        /// </summary>
        private static ModellerMeasure GenerateDaxMeasure(ITabularDaxMeasureAnalytics daxMeasure)
        {
            return new ModellerMeasure(
                daxMeasure.MeasureName,
                daxMeasure.Expression,
                daxMeasure.FormatString, false, daxMeasure.Id.ToString(), null);
        }

        /// <summary>
        /// Precedence is delta-compensated mode first, then history compensation, then a plain row
        /// count. All three use the pipeline id and the configured count name.
        /// </summary>
        private static ModellerMeasure GenerateCountMeasure(IPipeline pipeline, string tableName, HistoryCompensatingSettings historySettings)
        {
            if (pipeline.MaterializationMode == PipelineMaterializationMode.DeltaCompensated)
            {
                return GenerateDeltaCompensatedCountMeasure(pipeline, tableName);
            }

            if (historySettings != null)
            {
                return GenerateHistoryCompensatedCountMeasure(pipeline, tableName, historySettings);
            }

            // Single quotes in the table name are doubled, so "O'Brien" becomes 'O''Brien'.
            return new ModellerMeasure(
                pipeline.Analytics.CountMeasureName.Value,
                $"COUNTROWS('{tableName.EscapeByDoubling("'")}')", string.Empty, false, pipeline.Id.Value.ToString(), null);
        }

        /// <summary>
        /// In delta-compensated mode, rows carry a compensating value, so the count is their sum
        /// over the fixed Pelvazo_Compensating column instead of a row count.
        /// </summary>
        private static ModellerMeasure GenerateDeltaCompensatedCountMeasure(IPipeline pipeline, string tableName)
        {
            return new ModellerMeasure(
                pipeline.Analytics.CountMeasureName.Value,
                $"SUM('{tableName}'[{"Pelvazo_Compensating".EscapeByDoubling("]")}])", string.Empty, false, pipeline.Id.Value.ToString(), null);
        }

        /// <summary>
        /// The compensating column comes from the history settings, and its display name is used in
        /// the expression.
        /// </summary>
        private static ModellerMeasure GenerateHistoryCompensatedCountMeasure(IPipeline pipeline, string tableName, HistoryCompensatingSettings historySettings)
        {
            return new ModellerMeasure(
                pipeline.Analytics.CountMeasureName.Value,
                GenerateCompensatedHistoryCountMeasureExpression(tableName, historySettings.CompensatingColumnSettings.Name.Display.Value), string.Empty, false,
                pipeline.Id.Value.ToString(), null);
        }

        /// <summary>
        /// Uses the same date filter and revision-date relationship as the compensated measures, so
        /// the count is also a running total up to the latest date in context.
        /// </summary>
        private static string GenerateCompensatedHistoryCountMeasureExpression(string tableName, string compensatingColumnName)
        {
            return $"CALCULATE(SUM('{tableName}'[{compensatingColumnName.EscapeByDoubling("]")}]),FILTER(ALL('Date'),'Date'[Date Key] <= MAX('Date'[Date Key])), USERELATIONSHIP('{tableName}'[Pelvazo_RevisionDate], 'Date'[Date Key]))";
        }

        /// <summary>
        /// Example with table "Sales" and column "Amount": with the flag off and measure name
        /// "Revenue" this gives "Revenue"; with the flag off and no measure name it gives "Sales
        /// Amount"; with the flag on it gives "Amount" whatever the measure name.
        /// </summary>
        private static string GetQualifiedMeasureName(IColumnWithAnalytics column,
            string tableName, bool measuresHaveNamePriorityInTabular)
        {
            if (!measuresHaveNamePriorityInTabular && !string.IsNullOrEmpty(column.MeasureAnalytics.Name))
                return column.MeasureAnalytics.Name;
            if (!measuresHaveNamePriorityInTabular)
                return $"{tableName} {column.Name.Display.Value}";
            return column.Name.Display.Value;
        }

        /// <summary>
        /// Appends " Difference" to the qualified name, e.g. "Sales Amount Difference". Because of
        /// this suffix it does not collide with the running-total measure.
        /// </summary>
        private static string GetBaseHistoryMeasureName(IColumnWithAnalytics column,
            string tableName, bool measuresHaveNamePriorityInTabular)
        {
            return $"{GetQualifiedMeasureName(column, tableName, measuresHaveNamePriorityInTabular)} Difference";
        }
    }
}
