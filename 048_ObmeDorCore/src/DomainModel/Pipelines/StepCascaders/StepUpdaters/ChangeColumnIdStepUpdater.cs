/*
 * Renames a column id inside one pipeline step. Update dispatches on the step kind, and every
 * branch runs UpdateStep, which swaps the id in the input schema, the unmapped-column list and the
 * per-column data info. Kind-specific helpers then rewrite whatever settings are keyed by the old
 * id, usually by removing the old entry and adding a copy that carries the new id and the other
 * values unchanged. SQL steps get no settings rewrite but have their hydrated statement state
 * marked indeterminate, and REST steps change each matching output column configuration in place.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    /// <summary>
    /// Handles changing a step when the id of a column is modified
    /// </summary>
    [SingleInstance]
    public class ChangeColumnIdStepUpdater
    {
        /// <summary>
        /// Updates a step to handle the change in column to a new value
        /// </summary>
        /// <param name="step">The step to update</param>
        /// <param name="columnMapping">The column mapping to apply to the settings for the step</param>
        public void Update(IStep step, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            // The tuple is (old id, new id); for (A, B), schema column A, its data info and its
            // settings move to B. Steps of kind initialPassThrough, commonOutput and forecasting
            // only get the shared UpdateStep changes.
            step.Switch(
                initialMapping => UpdateMappingStep(initialMapping, columnMapping),
                initialPassThrough => UpdateStep(initialPassThrough, columnMapping),
                mapping => UpdateMappingStep(mapping, columnMapping),
                sql =>
                {
                    // SQL steps have no per-column settings here; their hydrated statement
                    // settings are marked indeterminate before the shared schema update.
                    sql.HydratedSqlStatementSettings.MarkStateAsIndeterminate();
                    UpdateStep(step, columnMapping);
                },
                union => UpdateUnionStep(union, columnMapping),
                aggregate => UpdateAggregateStep(aggregate, columnMapping),
                unpivot => UpdateUnpivotStep(unpivot, columnMapping),
                history => UpdateHistoryStep(history, columnMapping),
                commonOutputStep => UpdateStep(commonOutputStep, columnMapping),
                classification => UpdateClassificationStep(classification, columnMapping),
                rest => UpdateRestStep(rest, columnMapping),
                forecasting => UpdateStep(forecasting, columnMapping)
                );
        }

        private static void UpdateMappingStep(IMappingStepBase step, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            UpdateStep(step, columnMapping);

            // Any settings already stored under the new id are dropped first, so the copy added
            // below does not sit beside them.
            step.MappingSettings.RemoveSettings(columnMapping.updatedColumnId);

            var settings = step.MappingSettings.GetColumnSettings(columnMapping.originalColumnId);

            // Null means the old id had no mapping settings; the schema and data info changes
            // above still stand.
            if (settings != null)
            {
                step.MappingSettings.RemoveSettings(settings);

                var newSettings = new Core.DomainModel.Pipelines.Transforms.Helpers.MappingColumnSettings(settings.ColumnUpdateOptions, columnMapping.updatedColumnId);
                step.MappingSettings.AddSettings(newSettings);
            }
        }

        private static void UpdateUnionStep(IUnionStep step, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            UpdateStep(step, columnMapping);

            // the settings are stored based on the input ids, so update the unionMapping we have for this column id.
            var unionMapping = step.UnionSettings.GetColumnSettings(columnMapping.originalColumnId);

            if (unionMapping != null)
            {
                step.UnionSettings.RemoveSettings(unionMapping);
                // Both-side and host-side-only mappings are cloned with the new input column id; a
                // union-side-only mapping found under this id throws NotSupportedException after
                // the old entry has already been removed.
                var newUnionMapping = unionMapping
                    .Match<IUnionMapping>(
                        bothSideUnionMapping => bothSideUnionMapping.CloneWithNewInColumnId(columnMapping.updatedColumnId),
                        hostSideOnlyUnionMapping => hostSideOnlyUnionMapping.CloneWithNewInColumnId(columnMapping.updatedColumnId),
                        unionSideOnlyMapping => throw new NotSupportedException()
                    );
                step.UnionSettings.AddSettings(newUnionMapping);
            }
        }

        /// <summary>
        /// Item1 is the old id and Item2 the new one; the aggregation type and update options carry
        /// over to the new entry.
        /// </summary>
        private static void UpdateAggregateStep(IAggregateStep step, (ColumnId, ColumnId) columnMapping)
        {
            UpdateStep(step, columnMapping);

            // the settings are stored based on the input ids, so update the settings we have for this column id.
            var columnSettings = step.AggregateSettings.GetColumnSettings(columnMapping.Item1);

            if (columnSettings != null)
            {
                step.AggregateSettings.RemoveSettings(columnMapping.Item1);
                step.AggregateSettings.AddSettings(new Core.DomainModel.Pipelines.Transforms.Helpers.AggregationColumnSettings(
                    columnMapping.Item2,
                    columnSettings.ColumnAggregationType,
                    columnSettings.ColumnUpdateOptions));
            }
        }

        private static void UpdateUnpivotStep(IUnpivotStep step, (ColumnId, ColumnId) columnMapping)
        {
            UpdateStep(step, columnMapping);

            // Pass-through settings are matched on their output column id, while the unpivot
            // settings below are matched on their input column id; both are replaced with copies
            // under the new id.
            var passThroughSettings = step.UnpivotSettings.PassThroughColumnSettings.FirstOrDefault(s => s.OutputColumnId == columnMapping.Item1);

            if (passThroughSettings != null)
            {
                step.UnpivotSettings.RemovePassThroughSettings(passThroughSettings.OutputColumnId);
                step.UnpivotSettings.AddSettings(new Core.DomainModel.Pipelines.Transforms.Helpers.UnpivotPassThroughColumnSettings(
                    columnMapping.Item2,
                    passThroughSettings.ColumnUpdateOptions));

            }

            var unpivotSettings = step.UnpivotSettings.UnpivotColumnSettings.FirstOrDefault(s => s.InputColumnId == columnMapping.Item1);

            if (unpivotSettings != null)
            {
                step.UnpivotSettings.RemoveUnpivot(columnMapping.Item1);
                // Measure column and pivot key value are kept; only the input column id changes.
                step.UnpivotSettings.AddUnpivot(new Core.DomainModel.Pipelines.Transforms.Helpers.UnpivotColumnSettings(
                    columnMapping.Item2,
                    unpivotSettings.MeasureColumn,
                    unpivotSettings.PivotKeyValue));
            }
        }

        private static void UpdateHistoryStep(IHistoryStep step, (ColumnId, ColumnId) columnMapping)
        {
            UpdateStep(step, columnMapping);

            // History settings for the old id are replaced by settings under the new id with the
            // same tracking type and update options.
            var historySetting = step.HistorySettings.GetSettings(columnMapping.Item1);

            if (historySetting != null)
            {
                step.HistorySettings.RemoveSettings(columnMapping.Item1);

                step.HistorySettings.AddSettings(new Core.DomainModel.Pipelines.Transforms.Helpers.HistoryColumnSettings(
                    columnMapping.Item2,
                    historySetting.ColumnTrackingType,
                    historySetting.ColumnUpdateOptions));
            }
        }

        private static void UpdateClassificationStep(IClassificationStep classification, (ColumnId, ColumnId) columnMapping)
        {
            UpdateStep(classification, columnMapping);

            var settings = classification.ClassificationSettings;

            // Only the classification output column is checked; the with-expression copies the
            // column value with the new id and assigns it back to the settings.
            if (settings.ClassificationColumn.OutputColumnId == columnMapping.Item1)
            {
                settings.ClassificationColumn =
                    settings.ClassificationColumn with { OutputColumnId = columnMapping.Item2 };
            }
        }

        /// <summary>
        /// Every REST configuration section is checked unconditionally, whichever feature the step
        /// uses; each output column configuration is changed in place only where it equals the old
        /// id.
        /// </summary>
        private static void UpdateRestStep(IRestStep rest, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            UpdateStep(rest, columnMapping);

            ChangeRestOutputColumnId(rest.RestSettings.GeocodingConfiguration.LongitudeOutputColumn, columnMapping);
            ChangeRestOutputColumnId(rest.RestSettings.GeocodingConfiguration.LatitudeOutputColumn, columnMapping);

            ChangeRestOutputColumnId(rest.RestSettings.SentimentAnalysisConfiguration.PositiveOutputColumn, columnMapping);
            ChangeRestOutputColumnId(rest.RestSettings.SentimentAnalysisConfiguration.NeutralSentimentOutputColumn, columnMapping);
            ChangeRestOutputColumnId(rest.RestSettings.SentimentAnalysisConfiguration.NegativeSentimentOutputColumn, columnMapping);
            ChangeRestOutputColumnId(rest.RestSettings.SentimentAnalysisConfiguration.SentimentOutputColumn, columnMapping);

            // Each recognised entity has its own output column configuration, so all of them are
            // checked.
            foreach (var entity in rest.RestSettings.EntityRecognitionConfiguration.Entities)
            {
                ChangeRestOutputColumnId(entity.OutputColumnConfiguration, columnMapping);
            }

            ChangeRestOutputColumnId(rest.RestSettings.PIIDetectionConfiguration.HasPIIOutputColumn, columnMapping);
            ChangeRestOutputColumnId(rest.RestSettings.PIIDetectionConfiguration.RedactedOutputColumn, columnMapping);

            ChangeRestOutputColumnId(rest.RestSettings.OpenAIConfiguration.ResponseOutputColumn, columnMapping);
        }

        private static void ChangeRestOutputColumnId(RestOutputColumnConfiguration configuration, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            // Compared by equality on ColumnId; a configuration pointing at any other column is
            // left untouched.
            if (configuration.OutputColumnId == columnMapping.originalColumnId)
            {
                configuration.OutputColumnId = columnMapping.updatedColumnId;
            }
        }

        private static void UpdateStep(IStep step, (ColumnId originalColumnId, ColumnId updatedColumnId) columnMapping)
        {
            // The schema is changed through the UpdateInputSchema callback; a column missing from
            // the schema is skipped by UpdateColumnToNewId.
            step.UpdateInputSchema(schema => UpdateColumnToNewId(schema, columnMapping.originalColumnId, columnMapping.updatedColumnId));

            // An unmapped old column stays unmapped under its new id; a mapped column is not added
            // to the list.
            if (step.UnmapTransformSettings.UnmappedColumnIds.Contains(columnMapping.originalColumnId))
            {
                step.UnmapTransformSettings.RemoveUnmappedColumn(columnMapping.originalColumnId);
                step.UnmapTransformSettings.AddUnmappedColumn(columnMapping.updatedColumnId);
            }

            // Order matters: the old entry is copied to the new id before it is cleared. For (A,
            // B), DataInfo[B] takes A's value, overwriting anything B had, and DataInfo[A] becomes
            // null.
            step.DataInfo[columnMapping.updatedColumnId] = step.DataInfo[columnMapping.originalColumnId];
            step.DataInfo[columnMapping.originalColumnId] = null;
        }

        private static void UpdateColumnToNewId(IMutablePipelineTableSchema schema, ColumnId columnId, ColumnId newColumnId)
        {
            // The indexer result is null-checked, so a column id absent from this schema leaves it
            // unchanged.
            var existingColumn = schema[columnId];

            if (existingColumn == null)
            {
                return;
            }

            var updatedColumn = existingColumn.CloneWithNewId(newColumnId);

            // The clone from CloneWithNewId takes the old column's place in the schema through
            // Replace.
            schema.Replace(columnId, updatedColumn);
        }
    }
}
