/*
 * Builds the two summary rows for a lookup transform: the chain of relationships the lookup
 * follows, and the column it reads from the pipeline at the end of that chain. Build walks the
 * lookup path through GetRelationshipParts. That method resolves each hop against the
 * relationships of the pipeline reached by the previous hop. Build then takes the last hop's
 * target pipeline and gets the schema of its final step. It uses that schema to name the chosen
 * column, and falls back to stored names wherever resolution fails.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.UI.Localization;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [SingleInstance]
    public class LookupSettingsSummaryBuilder
    {
        /// <summary>
        /// Supplies the schema of the target pipeline's final step, which is used to find the
        /// lookup column's display name.
        /// </summary>
        private readonly IStepSchemaBuilder stepSchemaBuilder;

        public LookupSettingsSummaryBuilder(IStepSchemaBuilder stepSchemaBuilder)
        {
            this.stepSchemaBuilder = stepSchemaBuilder;
        }

        /// <summary>
        /// Runs lazily as an iterator, so the path is only walked when the first node is requested.
        /// At least one path part is expected, because the last hop supplies both the target
        /// pipeline and the primary key name.
        /// </summary>
        public IEnumerable<ISummaryNode> Build(ILookupSettings item,
            PipelineSummaryContext context)
        {
            // Materialized once so that the path is not walked again for each call to Last below.
            var lookupPath = GetRelationshipParts(item, context)
                .ToList();
            yield return new PropertyNode(ColumnText.Label_Lookup_Path,
                new InlineListNode(true,
                    lookupPath.Select(l => new StringNode(l.relationshipName))));

            var lookupPipeline = (IModellerResource<IPipelineState>?)lookupPath.Last().pipelineResource;

            var pipelinePrimaryKeyName = lookupPath.Last().primaryKeyName;

            // When the target pipeline did not resolve, this schema stays null and the column name
            // falls back to the name stored on the settings.
            var lastLookupPipelineSchema = lookupPipeline?.Data.Steps.Last()
                .Safe(s => stepSchemaBuilder.GetSchema(s, context.ReferenceHydrater));
            // The caption joins the column name with the last hop's key name, for example a column
            // Amount reached through a key named Orders shows as "Amount (Orders)".
            var columnDisplayName = $"{GetLookupColumnName(item, lastLookupPipelineSchema)} ({pipelinePrimaryKeyName})";
            yield return new PropertyNode(ColumnText.Label_Lookup_Column_Pipeline,
                new ValueNode(item.LookupColumn.ColumnId) {Caption = columnDisplayName});
        }

        /// <summary>
        /// Yields one tuple per hop: the name to display, the resolved target pipeline (null if it
        /// could not be resolved) and the primary key name.
        /// </summary>
        private static IEnumerable<(string relationshipName, IPipelineResource?
            pipelineResource, string primaryKeyName)> GetRelationshipParts(
            ILookupSettings lookup,
            PipelineSummaryContext context)
        {
            // The first hop is resolved against the current pipeline's cube and flexible
            // relationships.
            IRelationshipStateProvider? previousRelationshipProvider =
                new RelationshipStateProvider(context.Pipeline.CubeRelationshipsState,
                    context.Pipeline.FlexibleRelationshipsState);

            foreach (var pathPart in lookup.LookupPath)
            {
                IRelationshipReferenceState? relationship = pathPart.RelationshipReference;
                // A null provider means an earlier hop's target was not resolved, so this hop and
                // every later hop use their last-known state.
                IRelationshipState? resolvedRelationship = previousRelationshipProvider is null
                    ? null
                    : context.ResolveRelationshipReference(relationship, previousRelationshipProvider);
                var resolvedPrimaryKey =
                    context.ResolveReference(resolvedRelationship?.PrimaryKeyReferenceState ??
                                             relationship.LastKnownState.PrimaryKey);
                // The key name is taken from the resolved pipeline's default-culture name, then
                // from the name held on the reference, and last from the last-known key name.
                var resolvedPrimaryKeyName = resolvedPrimaryKey?.Name.DefaultCultureValue ??
                                 resolvedRelationship?.PrimaryKeyReferenceState?.Name ??
                                 relationship.LastKnownState.PrimaryKey.Name;

                var currentRelationshipName = resolvedRelationship is not null
                    ? resolvedRelationship.Name?.DefaultCultureValue ??
                      RelationshipDefaultName(resolvedRelationship,
                          resolvedPrimaryKey)
                    : relationship.LastKnownState.Name;

                yield return (currentRelationshipName, resolvedPrimaryKey, resolvedPrimaryKeyName);

                // The next hop resolves against the relationships of the pipeline just reached.
                // For hops A to B and B to C, if B cannot be resolved, the B to C hop shows its
                // last-known names.
                previousRelationshipProvider = resolvedPrimaryKey is null
                    ? null
                    : new RelationshipStateProvider(resolvedPrimaryKey.Data.CubeRelationshipsState,
                        resolvedPrimaryKey.Data.FlexibleRelationshipsState);
            }
        }

        private static string RelationshipDefaultName(IRelationshipState resolvedRelationship,
            IPipelineResource? resolvedPrimaryKey)
        {
            // Gives an empty name when the relationship has no primary key reference. Otherwise it
            // gives the resolved pipeline's name, or failing that the name kept on the reference.
            if (resolvedRelationship.PrimaryKeyReferenceState is null) return string.Empty;
          
            return resolvedPrimaryKey?.Name.DefaultCultureValue ??
                   resolvedRelationship.PrimaryKeyReferenceState.Name;
        }

        /// <summary>
        /// Prefers the display name of the column as resolved in the target schema, and otherwise
        /// uses the name stored on the settings.
        /// </summary>
        private static DisplayName GetLookupColumnName(ILookupSettings lookupSettings,
            IPipelineTableSchema? lookupPipelineSchema)
        {
            return lookupPipelineSchema.Safe(schema => lookupSettings.LookupColumn.Resolve(schema)?.Name.Display) ??
                   lookupSettings.LookupColumn.Name;
        }
    }
}
