/*
 * Builds a summary of a reference relationship as rows naming its intermediate relationship and
 * its dimension relationship, plus an optional description. The caller passes in relationship
 * states and pipeline resources it has already resolved, and this code only decides which name to
 * show for each. The name is chosen by falling through a fixed order: no reference, an unresolved
 * reference, the resolved relationship's own name, then a default taken from its primary-key
 * pipeline.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Autofac.Features.AttributeFilters;

namespace ObmeDor.UI.Models.Relationship
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IReferenceRelationshipSummaryBuilder) } )]
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class ReferenceRelationshipSummaryBuilder : IReferenceRelationshipSummaryBuilder
    {
        public ISummaryNode Build(
            IReferenceRelationshipState relationship,
            IRelationshipState intermediateRelationship,
            ObmeDor.UI.Resources.IPipelineResource intermediatePipeline,
            IRelationshipState                              dimensionRelationship,
            ObmeDor.UI.Resources.IPipelineResource dimensionPipeline)
        {
            return new ListNode(Properties(relationship, intermediateRelationship, intermediatePipeline, dimensionRelationship, dimensionPipeline));
        }

        private static IEnumerable<ISummaryNode> Properties(
            IReferenceRelationshipState relationship,
            IRelationshipState intermediateRelationship,
            ObmeDor.UI.Resources.IPipelineResource intermediatePipeline,
            IRelationshipState                              dimensionRelationship,
            ObmeDor.UI.Resources.IPipelineResource dimensionPipeline)
        {
            yield return new PropertyNode(
                PipelineText.Relationships_IntermediateRelationship,
                new StringNode(RelationshipName(intermediateRelationship, intermediatePipeline, relationship.IntermediateDimension.OrNull())));

            yield return new PropertyNode(
                PipelineText.Relationships_DimensionRelationship,
                new StringNode(RelationshipName(dimensionRelationship, dimensionPipeline, relationship.ReferencedDimension.OrNull())));

            if (relationship.Description.IsNotEmpty())
            {
                yield return new PropertyNode(PipelineText.Description, new StringNode(relationship.Description.DefaultCultureValue));
            }
        }

        private static string RelationshipName(
            IRelationshipState                     resolvedRelationship,
            ObmeDor.UI.Resources.IPipelineResource? resolvedPrimaryKey,
            IRelationshipReferenceState?           relationshipReference)
        {
            // This check comes first, so a relationship with no reference set shows "(none)" even
            // when a resolved state was passed in.
            if (relationshipReference is null)
            {
                return "(none)";
            }

            // When no resolved state is given, the name recorded on the reference the last time it
            // was known is shown instead.
            if (resolvedRelationship is null)
            {
                return relationshipReference.LastKnownState.Name;
            }

            // A resolved relationship whose Name is null falls back to a default name built from
            // its primary key.
            return resolvedRelationship.Name?.DefaultCultureValue
                   ?? RelationshipDefaultName(resolvedRelationship, resolvedPrimaryKey);
        }

        private static string RelationshipDefaultName(
            IRelationshipState resolvedRelationship,
            ObmeDor.UI.Resources.IPipelineResource    resolvedPrimaryKey)
        {
            // A relationship without a primary-key reference has no default name, so the row shows
            // an empty string.
            if (resolvedRelationship.PrimaryKeyReferenceState is null)
            {
                return string.Empty;
            }

            // The resolved primary-key pipeline's default-culture name is preferred. If no
            // pipeline was resolved, the name stored on the primary-key reference is used.
            return resolvedPrimaryKey?.Name.DefaultCultureValue
                   ?? resolvedRelationship.PrimaryKeyReferenceState.Name;
        }
    }
}
