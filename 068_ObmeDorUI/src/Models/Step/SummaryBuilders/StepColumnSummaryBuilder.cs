/*
 * Build pairs the column's id, display name and database name with a flat list of property nodes,
 * while BuildWithoutProperties gives the same identity with an empty list. ColumnProperties
 * produces the list lazily, and Build materializes it once. The lookup, calculation and union
 * details come from the three injected builders. The lookup and union builders receive the same
 * PipelineSummaryContext that decides the primary key.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// A column as a step shows it (StepSchemaSummaryBuilder lists the step's new, deleted and changed columns): its data
    /// type, whether it is the primary key, then the settings this step gives it (lookup, calculation, union mapping).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStepColumnSummaryBuilder) })]
    public class StepColumnSummaryBuilder : IStepColumnSummaryBuilder
    {
        // Injected as the concrete class, unlike the other two builders, which arrive through
        // their interfaces.
        private readonly LookupSettingsSummaryBuilder lookupSettingsSummaryBuilder;
        private readonly ICalculationSettingsSummaryBuilder calculationSettingsSummaryBuilder;
        private readonly IUnionSettingsSummaryBuilder unionSettingsSummaryBuilder;

        public StepColumnSummaryBuilder(LookupSettingsSummaryBuilder lookupSettingsSummaryBuilder,
            ICalculationSettingsSummaryBuilder calculationSettingsSummaryBuilder,
            IUnionSettingsSummaryBuilder unionSettingsSummaryBuilder)
        {
            this.lookupSettingsSummaryBuilder = lookupSettingsSummaryBuilder;
            this.calculationSettingsSummaryBuilder = calculationSettingsSummaryBuilder;
            this.unionSettingsSummaryBuilder = unionSettingsSummaryBuilder;
        }

        // ToList runs the lazy property sequence right away, so the settings lookups and the
        // builders run once, when the node is built, and not each time its properties are
        // enumerated.
        public StepColumnNode Build(IColumn column, IStepState step, PipelineSummaryContext context)
        {
            return new StepColumnNode(column.Id.Value, column.Name.Display, column.Name.Database,
                ColumnProperties(column, step, context).ToList());
        }

        // Gives the same identity fields as Build but no properties, so it needs neither the step
        // nor the context.
        public StepColumnNode BuildWithoutProperties(IColumn column)
        {
            return new StepColumnNode(column.Id.Value, column.Name.Display, column.Name.Database, Enumerable.Empty<ISummaryNode>());
        }

        private IEnumerable<ISummaryNode> ColumnProperties(IColumn column, IStepState step, PipelineSummaryContext context)
        {
            // The data type node always comes first. It is keyed by the StepColumnSummaryOption
            // name, like the primary key node below.
            yield return new ValueNode(column.DataType.FriendlyName) { Key = StepColumnSummaryOption.DataType.ToString() };

            // The context decides whether the column is a key column, not the column itself. A
            // non-key column gets no node at all rather than a false value.
            if (context.IsPrimaryKeyColumn(column.Id))
            {
                yield return new ValueNode(PipelineText.Schema_Primary_Key_Column_Tooltip) { Key = StepColumnSummaryOption.PrimaryKey.ToString() };
            }

            // A null result means this step has no lookup settings for the column, so nothing is
            // added. Otherwise the lookup builder's nodes follow in the order it yields them.
            var lookupSettings = step.LookupTransformSettings.GetColumnSettings(column.Id);
            if (lookupSettings != null)
            {
                foreach (var node in lookupSettingsSummaryBuilder.Build(lookupSettings, context))
                {
                    yield return node;
                }
            }

            // This is checked after the lookup, so a column with both kinds of settings lists its
            // lookup nodes first. The calculation builder is not given the context.
            var calculationSettings = step.CalculationTransformSettings.GetColumnSettings(column.Id);
            if (calculationSettings != null)
            {
                foreach (var node in calculationSettingsSummaryBuilder.Build(calculationSettings))
                {
                    yield return node;
                }
            }

            // Applies only when the step is a UnionStepState. For example, a key column in a union
            // step with no lookup or calculation yields the data type node, then the key node,
            // then the union nodes.
            if (step is UnionStepState union)
            {
                foreach (var node in unionSettingsSummaryBuilder.Build(column.Id, union.UnionSettings, context))
                {
                    yield return node;
                }
            }
        }
    }
}
