/*
 * Converts a tree of loader filter clauses, made of nested groups and leaf clauses, between the
 * domain model and the serialization model. Each direction builds the group node, copies its Id,
 * maps its logical operator, and then walks the children in order. A child that is itself a group
 * goes back through this converter's own public entry point. Every other child goes to the
 * injected clause converter. For example, an AND group holding clause A and an OR subgroup of B
 * and C becomes an SClauseGroup with the children [A, SClauseGroup(OR)[B, C]].
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ILoaderClauseGroupConverter) })]
    public class LoaderClauseGroupConverter :
        ReferenceTypeConverter<IMutableClauseGroup<LoaderClause>, SClauseGroup>,
        ILoaderClauseGroupConverter
    {
        private ILoaderClauseConverter loaderClauseConverter;

        public LoaderClauseGroupConverter(
            ILoaderClauseConverter loaderClauseConverter
            )
        {
            this.loaderClauseConverter = loaderClauseConverter;
        }

        // No null check happens here. The node is built first so that the children can be appended
        // to its Children list in their original order.
        protected override SClauseGroup ToSerializationModelWhenNotNull(IMutableClauseGroup<LoaderClause> domainModel)
        {
            var serializedNode = new SClauseGroup
            {
                Id = domainModel.Id,
                LogicalOperator = EnumTypeHelper.ConvertByName<SLogicalOperator>(domainModel.LogicalOperator),
            };
            foreach (var child in domainModel.Children)
            {
                serializedNode.Children.Add(CreateSerializationModelChildNode(child));
            }
            return serializedNode;
        }

        // Any child that is not a group is cast to LoaderClause. A node of some other type makes
        // the cast throw an InvalidCastException.
        private SFilterNode CreateSerializationModelChildNode(IMutableFilterNode<LoaderClause> domainNode)
        {
            if (domainNode is IMutableClauseGroup<LoaderClause> group)
            {
                // This recursion goes through the public ToSerializationModel, so a nested group
                // is converted in the same way as the root. Depth is limited only by the tree
                // itself.
                return ToSerializationModel(group);
            }
            else
            {
                return loaderClauseConverter.ToSerializationModel((LoaderClause)domainNode);
            }
        }

        protected override IMutableClauseGroup<LoaderClause> ToDomainModelWhenNotNull(SClauseGroup serializationModel)
        {
            // The group is created with the serialized Id, so the identity survives a round trip.
            // The operator is then set through SetLogicalOperator, not through the factory.
            var group = ClauseGroup.CreateClauseGroup<LoaderClause>(serializationModel.Id);
            group.SetLogicalOperator(EnumTypeHelper.ConvertByName<LogicalOperator>(serializationModel.LogicalOperator));

            foreach (var child in serializationModel.Children)
            {
                group.AddNode(CreateDomainModelChildNode(child));
            }
            return group;
        }

        private IMutableFilterNode<LoaderClause> CreateDomainModelChildNode(SFilterNode serializationNode)
        {
            if (serializationNode is SClauseGroup group)
            {
                return ToDomainModel(group);
            }
            else
            {
                // Any child that is not an SClauseGroup is cast to SSourceClause, and any other
                // SFilterNode subtype throws here.
                return loaderClauseConverter.ToDomainModel((SSourceClause)serializationNode);
            }
        }
    }
}
