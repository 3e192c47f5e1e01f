/*
 * Builds the summary nodes that show how one column of a union step maps to the unioned pipeline.
 * It resolves the referenced pipeline through the summary context and builds the schema of that
 * pipeline's last step. The column's mapping then decides whether a node naming the union-side
 * column is produced. If any of these pieces is missing, the result is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance(As = new[] {typeof (IUnionSettingsSummaryBuilder)})]
    internal class UnionSettingsSummaryBuilder : IUnionSettingsSummaryBuilder
    {
        private readonly IStepSchemaBuilder stepSchemaBuilder;

        public UnionSettingsSummaryBuilder(IStepSchemaBuilder stepSchemaBuilder)
        {
            this.stepSchemaBuilder = stepSchemaBuilder;
        }

        public IEnumerable<ISummaryNode> Build(ColumnId id, UnionSettings settings, PipelineSummaryContext context)
        {
            // The as-cast gives null both when the resolved value is null and when it is not a
            // ModellerResource<IPipelineState>. Either case falls through to the empty result.
            var pipeline = settings.UnionPipeline.Safe(context.ResolveReference) as ModellerResource<IPipelineState>;

            if (pipeline is not null)
            {
                var mapping = settings.GetColumnSettings(id);

                if (mapping is not null)
                {
                    // The union side is read from the schema of the pipeline's final step. Last
                    // throws if the pipeline has no steps.
                    var schema = stepSchemaBuilder.GetSchema(pipeline.Data.Steps.Last(), context.ReferenceHydrater);

                    // A host-side-only mapping has no union column to show, so it yields nothing.
                    // The other two kinds look the column up in the union-side schema.
                    return mapping.Match(
                                         bothSides => CreateBothSidesNode(bothSides, schema),
                                         hostSideOnlyUnionMapping => Enumerable.Empty<ISummaryNode>(),
                                         unionSideOnly => CreateUnionOnlyNode(unionSideOnly, schema)
                                        );
                }
            }

            return Array.Empty<ISummaryNode>();
        }

        internal static IEnumerable<ISummaryNode> CreateBothSidesNode(IBothSideUnionMapping bothSides, IPipelineTableSchema schema)
            => bothSides.GetUnionColumn(schema).Maybe()
                        .Select(CreateNode);

        internal static IEnumerable<ISummaryNode> CreateUnionOnlyNode(IUnionSideOnlyUnionMapping unionSideOnly, IPipelineTableSchema schema)
            => unionSideOnly.GetUnionColumn(schema).Maybe()
                            .Select(CreateNode);

        // The row shows the column's display name under the union-column caption.
        internal static PropertyNode CreateNode(IColumn unionColumn) =>
            new(PipelineText.Step_Schema_Column_Union, new StringNode(unionColumn.Name.Display));
    }
}
