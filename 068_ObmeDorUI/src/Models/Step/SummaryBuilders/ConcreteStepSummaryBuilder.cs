/*
 * Produces the property rows a pipeline summary shows for one step, by dispatching on the step's
 * kind. Only SQL, union and aggregate steps produce a row. Every other kind gives an empty array.
 * The union row resolves the referenced pipeline through the summary context. The SQL row puts
 * formatted pipeline-token names into the statement text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    /// <summary>
    /// One shared instance is registered behind IConcreteStepSummaryBuilder, so the class keeps no
    /// per-call state.
    /// </summary>
    [SingleInstance(As = new[] {typeof (IConcreteStepSummaryBuilder)})]
    public class ConcreteStepSummaryBuilder : IConcreteStepSummaryBuilder
    {
        // Match takes one handler per step kind, in a fixed order. The aggregate handler wraps its
        // single row, the localized template, with ToEnumerable.
        public IEnumerable<PropertyRowNode> Build(IStepState step, PipelineSummaryContext context)
            => step.Match(
                initialMapping => Array.Empty<PropertyRowNode>(),
                initialPassThrough => Array.Empty<PropertyRowNode>(),
                mapping => Array.Empty<PropertyRowNode>(),
                sql => BuildSqlNodes(sql),
                union => BuildUnionStepProperties(union.UnionSettings, context),
                aggregate => new PropertyRowNode(PipelineText.Aggregate_Template, new StringNode(aggregate.AggregateSettings.Template.GetLocalized())).ToEnumerable(),
                unpivot => Array.Empty<PropertyRowNode>(),
                history => Array.Empty<PropertyRowNode>(),
                commonOutputStep => Array.Empty<PropertyRowNode>(),
                classification => Array.Empty<PropertyRowNode>(),
                rest => Array.Empty<PropertyRowNode>(),
                forecasting => Array.Empty<PropertyRowNode>()
            );

        // This is an iterator, so the reference is resolved only when the caller enumerates the
        // result.
        private static IEnumerable<PropertyRowNode> BuildUnionStepProperties(UnionSettings union, PipelineSummaryContext context)
        {
            // The name falls back in order: the default-culture name of the resolved pipeline,
            // then the name on the stored reference, then an empty string. The row is therefore
            // emitted even when the reference cannot be resolved.
            var unionPipelineName = union.UnionPipeline.Safe(context.ResolveReference)?.Name.DefaultCultureValue
                                    ??
                                    union.UnionPipeline?.Name
                                    ??
                                    string.Empty;

            yield return new PropertyRowNode(PipelineText.Union_With, new StringNode(unionPipelineName));
        }

        private static IEnumerable<PropertyRowNode> BuildSqlNodes(SqlStepState sql)
        {
            // The token names go to FormatWith as arguments in the order the Tokens collection
            // holds them. Each name is first wrapped by PipelineTokenFormat in NameAsParameter.
            var sqlStatement = sql.SqlStatementSettings.Statement.FormatWith(
                                                                      sql.SqlStatementSettings.Tokens.Select(NameAsParameter)
                                                                         .ToArray());

            yield return new PropertyRowNode(PipelineText.Caption_SqlStatement, new StringNode(sqlStatement));
        }

        private static string NameAsParameter(IPipelineReferenceState pipeline)
            => ParametersText_NonLocal.PipelineTokenFormat.FormatWith(pipeline.Name);
    }
}
