/*
 * Turns a step's column changes into up to three summary rows, for new, deleted and changed
 * columns, in that order. Build asks StepColumnChangeDetector for the changes and skips any empty
 * group. Each remaining group is sorted by the pipeline column sorter and rendered by the column
 * summary builder. New and changed columns are shown with their full properties, and deleted
 * columns by name only.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance(As = [typeof(IStepSchemaSummaryBuilder)])]
    public class StepSchemaSummaryBuilder : IStepSchemaSummaryBuilder
    {
        private readonly StepColumnChangeDetector stepColumnChangeDetector;
        private readonly IStepColumnSummaryBuilder stepColumnSummaryBuilder;
        private readonly IPipelineColumnSorter pipelineColumnSorter;

        public StepSchemaSummaryBuilder(StepColumnChangeDetector stepColumnChangeDetector,
            IStepColumnSummaryBuilder stepColumnSummaryBuilder,
            IPipelineColumnSorter pipelineColumnSorter)
        {
            this.stepColumnChangeDetector = stepColumnChangeDetector;
            this.stepColumnSummaryBuilder = stepColumnSummaryBuilder;
            this.pipelineColumnSorter = pipelineColumnSorter;
        }

        /// <summary>
        /// Runs lazily as an iterator, so change detection happens only when the first row is
        /// requested. A step with no column changes yields no rows.
        /// </summary>
        public IEnumerable<PropertyRowNode> Build(IStepState step,
            IPipelineTableSchema stepSchema,
            PipelineSummaryContext context)
        {
            var columnChanges = stepColumnChangeDetector.DetectChanges(step,
                stepSchema);
            if (columnChanges.AddedColumns.Any())
            {
                yield return new PropertyRowNode(PipelineText.Step_Summary_NewColumns,
                    CreateColumnSummaries(columnChanges.AddedColumns,
                        step,
                        context));
            }

            if (columnChanges.DeletedColumns.Any())
            {
                yield return new PropertyRowNode(PipelineText.Step_Summary_DeletedColumns,
                    CreateColumnSummariesWithoutProperties(columnChanges.DeletedColumns,
                        context.Pipeline));
            }

            if (columnChanges.ChangedColumns.Any())
            {
                yield return new PropertyRowNode(PipelineText.Step_Summary_ChangedColumns,
                    CreateColumnSummaries(columnChanges.ChangedColumns,
                        step,
                        context));
            }
        }

        /// <summary>
        /// Sorts the columns against the whole pipeline, then builds one full summary per column in
        /// the context of this step and collects them in a ListNode.
        /// </summary>
        private ISummaryNode CreateColumnSummaries(
            IReadOnlyList<Core.Relational.IColumn> columns,
            IStepState step,
            PipelineSummaryContext context)
        {
            return new ListNode(pipelineColumnSorter
                .Sort(context.Pipeline,
                    columns)
                .Select(c => stepColumnSummaryBuilder.Build(c.Column,
                    step,
                    context)));
        }

        /// <summary>
        /// Deleted columns are rendered without their properties and laid out as an inline list,
        /// still in the pipeline's sorted order.
        /// </summary>
        private ISummaryNode
            CreateColumnSummariesWithoutProperties(IReadOnlyList<Core.Relational.IColumn> columns,
                Core.DomainModel.Pipelines.IPipelineState pipeline)
        {
            return new InlineListNode(false,
                pipelineColumnSorter
                    .Sort(pipeline,
                        columns)
                    .Select(c => stepColumnSummaryBuilder.BuildWithoutProperties(c.Column)));
        }
    }
}
