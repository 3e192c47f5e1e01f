/*
 * Converts a tree of relationship filter clauses between the domain clause-group state and the
 * serialization SClauseGroup, in both directions. A group's children are either single
 * relationship clauses or nested groups. Single clauses go to the injected clause converter.
 * Nested groups re-enter this converter's own public conversion methods, so nesting of any depth
 * is walked recursively. Child order is kept because children are handled one after another into a
 * list.
 */
using Autofac;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRelationshipClauseGroupStateConverter) })]
    public class RelationshipClauseGroupStateConverter : ReferenceTypeConverter<IClauseGroupState<IRelationshipClauseState>, SClauseGroup>, IRelationshipClauseGroupStateConverter
    {
        // Handles leaf clauses only; groups never pass through it.
        private readonly IRelationshipClauseStateConverter relationshipClauseConverter;

        public RelationshipClauseGroupStateConverter(IRelationshipClauseStateConverter relationshipClauseConverter)
            => this.relationshipClauseConverter = relationshipClauseConverter;

        protected override SClauseGroup ToSerializationModelWhenNotNull(IClauseGroupState<IRelationshipClauseState> domainModel)
        {
            // Id is copied unchanged, and the logical operator is paired with its serialization
            // enum through ConvertByName rather than by a cast.
            var group = new SClauseGroup
            {
                Id = domainModel.Id,
                LogicalOperator = domainModel.LogicalOperator.ConvertByName<SLogicalOperator>(),
            };

            foreach (var item in domainModel.Children)
                group.Children.Add(CreateSerializationModelChildNode(item));

            return group;
        }

        // Match takes the clause branch for a leaf and the group branch for a nested group; the
        // group branch calls the inherited ToSerializationModel, which leads back into
        // ToSerializationModelWhenNotNull for that subgroup.
        private SFilterNode CreateSerializationModelChildNode(IClauseNodeState<IRelationshipClauseState> domainNode)
            => domainNode.Match<IRelationshipClauseState, SFilterNode>(clause => relationshipClauseConverter.ToSerializationModel(clause), group => ToSerializationModel(group));

        protected override IClauseGroupState<IRelationshipClauseState> ToDomainModelWhenNotNull(SClauseGroup serializationModel)
        {
            var children = serializationModel.Children
                .Select(CreateDomainModelChildNode)
                .ToList();

            return new ClauseGroupState<IRelationshipClauseState>
            (
                serializationModel.Id,
                children,
                serializationModel.LogicalOperator.ConvertByName<LogicalOperator>()
            );
        }

        private IClauseNodeState<IRelationshipClauseState> CreateDomainModelChildNode(SFilterNode serializationNode)
        {
            switch (serializationNode)
            {
                case SClauseGroup group:
                    return ToDomainModel(group);

                // Every node that is not an SClauseGroup is cast to SRelationshipClause, so a node
                // of any other SFilterNode type makes the cast throw InvalidCastException.
                default:
                    return relationshipClauseConverter.ToDomainModel((SRelationshipClause)serializationNode);
            }
        }
    }
}
