/*
 * Works out which columns a pipeline step adds, removes or changes by comparing the step's input
 * schema with its output schema. DetectChanges dispatches on the step kind. The first two kinds
 * report every output column as added, and the rest go through CreateStepChanges or a variant for
 * their kind. Additions and deletions are found by matching column Ids. What counts as changed
 * depends on the kind: for most steps it means a column that no longer equals its input, for
 * history and aggregate steps it means the output columns kept from the input, and union steps
 * also count columns mapped in their union settings.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance]
    public class StepColumnChangeDetector
    {
        /// <summary>
        /// The first two step kinds skip the comparison and list every output column as added, with
        /// nothing deleted or changed.
        /// </summary>
        public StepColumnChanges DetectChanges(IStepState step,
            IPipelineTableSchema stepSchema) =>
            step.Match(_ => new StepColumnChanges(AddedColumns: stepSchema.Columns,
                    DeletedColumns: [],
                    ChangedColumns: []),
                _ => new StepColumnChanges(AddedColumns: stepSchema.Columns,
                    DeletedColumns: [],
                    ChangedColumns: []),
                mapping => CreateStepChanges(mapping,
                    stepSchema),
                sql => CreateStepChanges(sql,
                    stepSchema),
                union => CreateUnionStepChanges(union,
                    stepSchema),
                aggregate => CreateAggregateStepChanges(aggregate,
                    stepSchema),
                unpivot => CreateStepChanges(unpivot,
                    stepSchema),
                history => CreateHistoryStepChanges(history,
                    stepSchema),
                commonOutputStep => CreateStepChanges(commonOutputStep,
                    stepSchema),
                classification => CreateStepChanges(classification,
                    stepSchema),
                rest => CreateStepChanges(rest,
                    stepSchema),
                forecasting => CreateStepChanges(forecasting,
                    stepSchema));

        /// <summary>
        /// For history steps, output columns left after removing additions and deletions are all
        /// reported as changed, without checking whether they differ from the input.
        /// </summary>
        private static StepColumnChanges CreateHistoryStepChanges(HistoryStepState history,
            IPipelineTableSchema outputSchema)
        {
            // CompareSchemas returns the columns of its second argument that are missing from the
            // first. Swapping the arguments therefore gives additions taken from the output and
            // deletions taken from the input schema.
            var added = CompareSchemas(history.InputSchema,
                outputSchema);
            var deleted = CompareSchemas(outputSchema,
                history.InputSchema);

            var changes = outputSchema.Columns
                .Except(added)
                .Except(deleted);

            return new StepColumnChanges(added,
                deleted,
                changes.ToArray());
        }

        /// <summary>
        /// Starts from the general comparison, then also marks as changed each remaining output
        /// column whose union settings hold the first of the three mapping variants.
        /// </summary>
        private static StepColumnChanges CreateUnionStepChanges(UnionStepState union,
            IPipelineTableSchema outputSchema)
        {
            var stepChanges = CreateStepChanges(union,
                outputSchema);

            var mappedColumns = outputSchema.Columns
                .Except(stepChanges.AddedColumns)
                .Except(stepChanges.DeletedColumns)
                .Except(stepChanges.ChangedColumns)
                .Where(c => ColumnHasUnionMapping(union,
                    c));
            // The with expression copies the record, keeping the added and deleted lists and
            // replacing only the changed list.
            return stepChanges with
            {
                ChangedColumns = stepChanges.ChangedColumns.Concat(mappedColumns).ToArray()
            };
        }

        /// <summary>
        /// Same rule as history steps: the remaining kept columns always count as changed.
        /// </summary>
        private static StepColumnChanges CreateAggregateStepChanges(AggregateStepState aggregate,
            IPipelineTableSchema outputSchema)
        {
            var added = CompareSchemas(aggregate.InputSchema,
                outputSchema);
            var deleted = CompareSchemas(outputSchema,
                aggregate.InputSchema);

            var changes = outputSchema.Columns
                .Except(added)
                .Except(deleted);

            return new StepColumnChanges(added,
                deleted,
                changes.ToArray());
        }

        /// <summary>
        /// Input {1:a, 2:b} and output {1:a2, 3:c} give added [3] and deleted [2]. They give
        /// changed [1:a2], because column 1 no longer equals its input; an identical column 1 would
        /// be left out.
        /// </summary>
        private static StepColumnChanges CreateStepChanges(IStepState step,
            IPipelineTableSchema outputSchema)
        {
            var added = CompareSchemas(step.InputSchema,
                outputSchema);
            var deleted = CompareSchemas(outputSchema,
                step.InputSchema);
            var changed = CompareColumns(step.InputSchema,
                outputSchema.Columns.Except(added)
                    .Except(deleted));
            return new StepColumnChanges(AddedColumns: added,
                DeletedColumns: deleted,
                ChangedColumns: changed.ToArray());
        }

        /// <summary>
        /// Keeps each column that equals no input column. The cost grows with the product of the
        /// two column counts.
        /// </summary>
        private static IEnumerable<IColumn> CompareColumns(IPipelineTableSchema inputSchema,
            IEnumerable<IColumn> columns)
        {
            return columns.Where(c => inputSchema.Columns.All(input => !c.Equals(input)));
        } 

        /// <summary>
        /// Only the first of the three setting variants counts as a union mapping.
        /// </summary>
        private static bool ColumnHasUnionMapping(UnionStepState step,
            IColumn column) =>
            step.UnionSettings.GetColumnSettings(column.Id)
                .Safe(s => s.Match(
                    _ => true,
                    _ => false,
                    _ => false));

        private static IReadOnlyList<IColumn> CompareSchemas(IPipelineTableSchema referenceSchema,
            IPipelineTableSchema exceptSchema)
        {
            // The reference Ids go into a hash set so each membership check is constant time, and
            // the result keeps the order of the second schema.
            var columnIds = referenceSchema.Columns.ToHashSet(c => c.Id);

            return exceptSchema.Columns.Where(c => !columnIds.Contains(c.Id))
                .ToArray();
        }
    }
}
