/*
 * Builds the Relationships summary category for one pipeline. Build first derives a schema for
 * each step and accumulates them; only the flexible and cube relationship rows use that
 * accumulated schema. It then creates rows in three groups (single, reference, many-to-many) and
 * concatenates them in that fixed order. Each row is keyed by the relationship id and captioned by
 * its name, or by a fallback taken from its resolved primary key. A dedicated builder produces the
 * body of each row.
 */
namespace ObmeDor.UI.Models.Relationship
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::Autofac.AttributeExtensions;

    using global::Pelvazo.Collections;
    using global::ObmeDor.Core.DomainModel;
    using global::ObmeDor.Core.DomainModel.Pipelines;
    using global::ObmeDor.Core.DomainModel.Pipelines.Results;
    using global::ObmeDor.Core.DomainModel.Pipelines.Steps;
    using global::ObmeDor.UI.Localization;
    using global::ObmeDor.UI.Models.Pipeline;
    using global::ObmeDor.UI.Resources;
    using global::Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

    /// <summary>
    /// Registered with Autofac as a single shared instance, exposed only through
    /// IRelationshipsSummaryBuilder.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRelationshipsSummaryBuilder) })]

    public class RelationshipsSummaryBuilder : IRelationshipsSummaryBuilder
    {
        private readonly IRelationshipSummaryBuilder relationshipSummaryBuilder;

        private readonly IManyToManyRelationshipSummaryBuilder manyToManyRelationshipSummaryBuilder;

        private readonly IStepSchemaBuilder schemaBuilder;

        private readonly ISchemaAccumulator schemaAccumulator;

        private readonly IReferenceRelationshipSummaryBuilder referenceRelationshipSummaryBuilder;

        public RelationshipsSummaryBuilder(
            IRelationshipSummaryBuilder relationshipSummaryBuilder,
            IManyToManyRelationshipSummaryBuilder manyToManyRelationshipSummaryBuilder,
            IStepSchemaBuilder schemaBuilder,
            ISchemaAccumulator schemaAccumulator,
            IReferenceRelationshipSummaryBuilder referenceRelationshipSummaryBuilder)
        {
            this.relationshipSummaryBuilder = relationshipSummaryBuilder;
            this.manyToManyRelationshipSummaryBuilder = manyToManyRelationshipSummaryBuilder;
            this.schemaBuilder = schemaBuilder;
            this.schemaAccumulator = schemaAccumulator;
            this.referenceRelationshipSummaryBuilder = referenceRelationshipSummaryBuilder;
        }

        public ISummaryNode Build(IPipelineState pipeline, PipelineSummaryContext context)
        {
            // One schema per step, in step order, materialised before it is accumulated.
            var schemas = pipeline.Steps.Select(s => schemaBuilder.GetSchema(s, context.ReferenceHydrater)).ToArray();

            var accumulatedSchema = schemaAccumulator.GenerateAccumulatedSchema(schemas);

            var singleRelationshipNodes = this.CreateSingleRelationshipNodes(pipeline, accumulatedSchema, context);

            var referenceRelationshipNodes = this.CreateReferenceRelationshipNodes(pipeline, context);

            var manyToManyRelationshipNodes = this.CreateManyToManyRelationshipNodes(pipeline, context);

            // The list is materialised so CreateCategoryNode can test for rows and receive an
            // IReadOnlyList.
            var orderedNodes = Enumerable.Empty<ITableRowNode>()
                .Concat(singleRelationshipNodes)
                .Concat(referenceRelationshipNodes)
                .Concat(manyToManyRelationshipNodes)
                .ToList();

            return CreateCategoryNode(
                PipelineText.Relationships_Heading,
                orderedNodes);
        }

        // Flexible and cube relationships are merged into one group. Ordering descending on the
        // boolean puts cube relationships first, and each kind is then sorted by caption. For
        // example, cube "C", flexible "A" and cube "B" come out as B, C, A. A missing primary key
        // reference resolves to null.
        private IEnumerable<ITableRowNode> CreateSingleRelationshipNodes(
            IPipelineState pipeline,
            IPipelineTableSchema foreignKeyAccumulatedSchema,
            PipelineSummaryContext context)
            => pipeline.FlexibleRelationshipsState.FlexibleRelationshipStates
                .Concat<IRelationshipState>(pipeline.CubeRelationshipsState.CubeRelationshipStates)
                    .Select(relationship => (Relationship: relationship, Node: this.SingleRelationshipRow(
                                                                relationship,
                                                                relationship.PrimaryKeyReferenceState.Maybe(context.ResolveReference).OrNull(),
                                                                foreignKeyAccumulatedSchema,
                                                                context)))
                    .OrderByDescending(r => r.Relationship is ICubeRelationshipState)
                    .ThenBy(r => r.Node.Caption)
                    .Select(r => r.Node);

        private CollectionItemRowNode SingleRelationshipRow(
            IRelationshipState relationship,
            IPipelineResource? primaryKey,
            IPipelineTableSchema foreignKeyAccumulatedSchema,
            PipelineSummaryContext context)
        {
            // Without a resolved primary key the row gets an empty schema instead of a lookup.
            var primaryKeySchema = primaryKey is null ? new PipelineTableSchema() : this.GetPrimaryKeySchema(primaryKey, foreignKeyAccumulatedSchema, context);

            return new CollectionItemRowNode(
                relationship.Id.ToString()!,
                relationship.Name?.DefaultCultureValue ?? RelationshipDefaultName(relationship, primaryKey),
                this.relationshipSummaryBuilder.Build(relationship, primaryKey, foreignKeyAccumulatedSchema, primaryKeySchema));
        }

        // When the primary key points back at the pipeline being summarised, the accumulated
        // schema is reused. Otherwise only the schema of that pipeline's last step is built.
        private IPipelineTableSchema GetPrimaryKeySchema(
            IModellerResource<IPipelineState> primaryKey,
            IPipelineTableSchema foreignKeyAccumulatedSchema,
            PipelineSummaryContext context)
            => primaryKey.Id == context.PipelineResourceId
            ? foreignKeyAccumulatedSchema
            : this.schemaBuilder.GetSchema(primaryKey.Data.Steps.Last(), context.ReferenceHydrater);

        // Captions come straight from Name.DefaultCultureValue with no fallback, and rows are
        // sorted by them.
        private IEnumerable<ITableRowNode> CreateManyToManyRelationshipNodes(
            IPipelineState pipeline,
            PipelineSummaryContext context)
            => pipeline.ManyToManyRelationshipsState.ManyToManyRelationshipStates
                .Select(r => this.ManyToManyRelationshipRow(r, context))
                .OrderBy(r => r.Caption);

        private CollectionItemRowNode ManyToManyRelationshipRow(
            IManyToManyRelationshipState relationship,
            PipelineSummaryContext context)
            => new (
                relationship.Id.ToString()!,
                relationship.Name.DefaultCultureValue,
                this.manyToManyRelationshipSummaryBuilder.Build(relationship, context));

        private IEnumerable<ITableRowNode> CreateReferenceRelationshipNodes(
            IPipelineState pipeline,
            PipelineSummaryContext context)
        {
            // The intermediate dimension of a reference relationship is looked up among this
            // pipeline's own cube and flexible relationships.
            IRelationshipStateProvider thisPipelineRelationshipsProvider = new RelationshipStateProvider(pipeline.CubeRelationshipsState, pipeline.FlexibleRelationshipsState);

            return pipeline.ReferenceRelationshipsState.ReferenceRelationshipStates
                                   .Select(r => this.ReferenceRelationshipRow(r, thisPipelineRelationshipsProvider, context))
                                   .OrderBy(r => r.Caption);
        }

        private CollectionItemRowNode ReferenceRelationshipRow(
            IReferenceRelationshipState relationship,
            IRelationshipStateProvider thisPipelineRelationshipsProvider,
            PipelineSummaryContext context)
        {
            // A four-step chain, each step depending on the one before. First the intermediate
            // dimension is resolved in this pipeline, then its primary key resolves to a pipeline
            // resource. Next the referenced dimension is resolved within that intermediate
            // pipeline's relationships, and finally its primary key is resolved. If any step is
            // empty, every later one is empty, and the builder receives nulls for those parts.
            var intermediateDimension = relationship.IntermediateDimension
                .Select(r => context.ResolveRelationshipReference(r, thisPipelineRelationshipsProvider));

            var intermediatePrimaryKey = intermediateDimension
                    .SelectMaybe(r => r.PrimaryKeyReferenceState.Maybe(rr => context.ResolveReference(rr)));

            // A new provider over the intermediate pipeline's relationships is used here. The
            // referenced dimension therefore cannot resolve unless the intermediate primary key
            // did.
            var referencedDimension = intermediatePrimaryKey
                .SelectMaybe(i => relationship.ReferencedDimension
                    .Select(r => context.ResolveRelationshipReference(r, new RelationshipStateProvider(i.Data.CubeRelationshipsState, i.Data.FlexibleRelationshipsState))));

            var referencedPrimaryKey = referencedDimension
                .SelectMaybe(r => r.PrimaryKeyReferenceState.Maybe(rr => context.ResolveReference(rr)));

            return new (
                relationship.Id.ToString()!,
                relationship.Name?.DefaultCultureValue ?? RelationshipDefaultName(relationship, referencedPrimaryKey.OrNull()),
                this.referenceRelationshipSummaryBuilder.Build(
                    relationship,
                    intermediateDimension.OrNull(),
                    intermediatePrimaryKey.OrNull(),
                    referencedDimension.OrNull(),
                    referencedPrimaryKey.OrNull()));
        }

        // Returns an empty string when there is no primary key reference. Otherwise it returns the
        // resolved resource's default-culture name, or the name stored on the reference if
        // resolution failed.
        private static string RelationshipDefaultName(IRelationshipState relationship, IPipelineResource? resolvedPrimaryKey)
        {
            if (relationship.PrimaryKeyReferenceState is null)
                {
                    return string.Empty;
                }

            return resolvedPrimaryKey?.Name.DefaultCultureValue
                        ?? relationship.PrimaryKeyReferenceState.Name;
        }

        // Returns an empty string when no referenced dimension is set. Otherwise it prefers the
        // resolved primary key's name, then the primary key name held in the reference's last
        // known state.
        private static string RelationshipDefaultName(IReferenceRelationshipState relationship, IPipelineResource? resolvedPrimaryKey)
        {
            var reference = relationship.ReferencedDimension.OrNull();

            if (reference is null)
            {
                return string.Empty;
            }

            return resolvedPrimaryKey?.Name.DefaultCultureValue
                   ?? reference.LastKnownState.PrimaryKey.Name;
        }

        // With no rows the category shows only its heading; otherwise the rows are wrapped in an
        // unordered table, which keeps the order already built.
        private static ISummaryNode CreateCategoryNode(
            string heading,
            IReadOnlyList<ITableRowNode> rows)
        {
            if (!rows.Any())
            {
                return new CategoryNode(heading);
            }

            return new CategoryNode(heading, new UnorderedTableNode(rows));
        }
    }
}
