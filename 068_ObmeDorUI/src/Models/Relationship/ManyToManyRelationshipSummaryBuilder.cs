/*
 * Builds a summary of a many-to-many relationship as a list of property rows. The bridge pipeline
 * and the relation-to-bridge pipeline each become a value node whose value is the pipeline's
 * resource id and whose caption is a display name resolved through the summary context. A
 * description row is added only when the description is not empty. The class keeps no state, so
 * one shared instance can serve every call.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Autofac.Features.AttributeFilters;

namespace ObmeDor.UI.Models.Relationship
{
    /// <summary>
    /// Registered with Autofac as a single shared instance exposed through the builder interface,
    /// which works because the class holds no fields.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IManyToManyRelationshipSummaryBuilder) } )]
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class ManyToManyRelationshipSummaryBuilder : IManyToManyRelationshipSummaryBuilder
    {
        public ISummaryNode Build(IManyToManyRelationshipState relationship, PipelineSummaryContext context)
        {
            // Properties is an iterator, so its rows are only produced when the sequence is
            // enumerated.
            return new ListNode(Properties(relationship, context));
        }

        private static IEnumerable<ISummaryNode> Properties(
            IManyToManyRelationshipState relationship,
            PipelineSummaryContext    context)
        {
            yield return new PropertyNode(
                PipelineText.Relationships_BridgePipeline,
                new ValueNode(PipelineId(relationship.BridgePipeline))
                {
                    Caption = PipelineName(relationship.BridgePipeline, context)
                });

            yield return new PropertyNode(
                PipelineText.Relationships_RelationToBridge,
                new ValueNode(PipelineId(relationship.RelationToBridgePipeline))
                {
                    Caption = PipelineName(relationship.RelationToBridgePipeline, context)
                });

            // An empty description adds no row, so the list holds either two or three rows.
            if (relationship.Description.IsNotEmpty())
            {
                yield return new PropertyNode(PipelineText.Description, new StringNode(relationship.Description.DefaultCultureValue));
            }
        }

        private static string PipelineName(
            Maybe<IPipelineReferenceState>            pipeline,
            PipelineSummaryContext context)
        {
            // Each case traced: a present reference that the context resolves shows the resolved
            // pipeline's default-culture name. A present reference that resolves to null shows the
            // name stored on the reference itself. An absent reference shows the localized
            // no-pipeline text.
            return pipeline
                   .Select(p => context.ResolveReference(p)?.Name.DefaultCultureValue ?? p.Name)
                   .Or(PipelineText.Relationships_NoPipelineSelected);
        }

        private static string PipelineId(Maybe<IPipelineReferenceState> pipeline)
        {
            // An absent pipeline gives an empty id, while its caption still shows the no-pipeline
            // text.
            return pipeline
                   .Select(p => p.ResourceId.ToString())
                   .Or(string.Empty);
        }
    }
}
