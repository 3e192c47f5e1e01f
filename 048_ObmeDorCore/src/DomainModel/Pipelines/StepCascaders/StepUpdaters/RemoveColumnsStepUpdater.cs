/*
 * Strips a set of removed column ids from one pipeline step. Every step kind runs the shared
 * UpdateStep, which drops the ids from the input schema and the unmapped-column list and clears
 * their data info, and kinds with per-column settings also drop the matching entries. An empty
 * list leaves the schema, unmapped list and data info untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    /// <summary>
    /// Handles removing columns from a step.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRemoveColumnsStepUpdater) })]
    public class RemoveColumnsStepUpdater : IRemoveColumnsStepUpdater
    {
        /// <summary>
        /// Removes column configuration for columns from the steps when they are removed from a pipeline.
        /// </summary>
        /// <param name="currentStep">The step which has had columns removed</param>
        /// <param name="columnIds">The columns that have been removed</param>
        public void RemoveColumns(IStep currentStep, IReadOnlyList<ColumnId> columnIds)
        {
            // Public entry point; the private Update takes the same arguments in the opposite
            // order.
            Update(columnIds, currentStep);
        }

        private static void Update(IReadOnlyList<ColumnId> columnsToRemove, IStep step)
        {
            step.Switch(
                initialMapping =>
                {
                    UpdateStep(columnsToRemove, step);
                    // Settings removal is called even for an empty list, while the shared
                    // UpdateStep returns early on one.
                    initialMapping.MappingSettings.RemoveSettings(columnsToRemove);
                },
                initialPassThrough => UpdateStep(columnsToRemove, initialPassThrough),
                mapping =>
                {
                    UpdateStep(columnsToRemove, step);
                    mapping.MappingSettings.RemoveSettings(columnsToRemove);
                },
                sql =>
                {
                    // The statement state is marked indeterminate only when at least one column is
                    // removed, so an empty list leaves the SQL step as it was.
                    if (columnsToRemove.Any())
                    {
                        sql.HydratedSqlStatementSettings.MarkStateAsIndeterminate();
                    }

                    UpdateStep(columnsToRemove, step);
                },
                union =>
                {
                    UpdateStep(columnsToRemove, step);
                    union.UnionSettings.RemoveSettings(columnsToRemove);
                },
                aggregate =>
                {
                    UpdateStep(columnsToRemove, step);
                    aggregate.AggregateSettings.RemoveSettings(columnsToRemove);
                },
                unpivot =>
                {
                    UpdateStep(columnsToRemove, step);
                    // Unpivot entries, pass-through settings and measure settings are each cleared
                    // of the removed ids.
                    unpivot.UnpivotSettings.RemoveUnpivot(columnsToRemove);
                    unpivot.UnpivotSettings.RemovePassThroughSettings(columnsToRemove);
                    unpivot.UnpivotSettings.RemoveMeasureSettings(columnsToRemove);
                },
                history =>
                {
                    UpdateStep(columnsToRemove, step);
                    // History settings are removed one id at a time through the single-id
                    // RemoveSettings overload.
                    columnsToRemove.ForEach(history.HistorySettings.RemoveSettings);
                },
                commonOutputStep => UpdateStep(columnsToRemove, commonOutputStep),
                classification => UpdateStep(columnsToRemove, classification),
                rest => UpdateStep(columnsToRemove, rest),
                forecasting => UpdateStep(columnsToRemove, forecasting)
            );
        }

        private static void UpdateStep(IReadOnlyList<ColumnId> columnsToRemove, IStep step)
        {
            // Guard for an empty list: no schema update callback, unmapped-column change or data
            // info write happens.
            if (columnsToRemove.Any())
            {
                step.UpdateInputSchema(schema => columnsToRemove.ForEach(schema.Remove));
                step.UnmapTransformSettings.RemoveUnmappedColumns(columnsToRemove);
                // Each removed id's data info entry is set to null.
                columnsToRemove.ForEach(id => { step.DataInfo[id] = null; });
            }
        }
    }
}
