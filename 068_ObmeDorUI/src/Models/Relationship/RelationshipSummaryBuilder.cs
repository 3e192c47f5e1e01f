using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    /// <summary>
    /// The rows under one single relationship in the pipeline summary (RelationshipsSummaryBuilder): a
    /// cube relationship's column mappings, or a flexible relationship's clauses, foreign key side
    /// against primary key side; then the description when there is one, as the reference and
    /// many-to-many summaries show it. Written from its caller and those siblings.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRelationshipSummaryBuilder) })]
    public class RelationshipSummaryBuilder : IRelationshipSummaryBuilder
    {
        private readonly ICubeRelationshipMappingSummaryBuilder mappingSummaryBuilder;
        private readonly IRelationshipClauseGroupSummaryBuilder clauseGroupSummaryBuilder;

        public RelationshipSummaryBuilder(
            ICubeRelationshipMappingSummaryBuilder mappingSummaryBuilder,
            IRelationshipClauseGroupSummaryBuilder clauseGroupSummaryBuilder)
        {
            this.mappingSummaryBuilder = mappingSummaryBuilder;
            this.clauseGroupSummaryBuilder = clauseGroupSummaryBuilder;
        }

        public IEnumerable<ISummaryNode> Build(IRelationshipState item, IPipelineResource primaryKey, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            var nodes = item switch
            {
                ICubeRelationshipState cube => cube.Mappings.Select(m => this.mappingSummaryBuilder.Build(m, foreignKeySchema, primaryKeySchema)).ToList(),
                IFlexibleRelationshipState flexible => this.clauseGroupSummaryBuilder.Build(flexible.RootClauseGroup, foreignKeySchema, primaryKeySchema).ToList(),
                _ => new List<ISummaryNode>()
            };

            if (item.Description.IsNotEmpty())
            {
                nodes.Add(new PropertyNode(PipelineText.Description, new StringNode(item.Description.DefaultCultureValue)));
            }

            return nodes;
        }
    }
}
