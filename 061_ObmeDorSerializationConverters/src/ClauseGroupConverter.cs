/*
 * Converts a filter clause tree between its domain form and its serialization form, in both
 * directions. Each direction copies the group's Id and logical operator, then walks the children
 * in order. A child that is itself a group is converted by a recursive call back into this
 * converter, and any other child goes to the injected clause converter. For example, an AND group
 * holding [clause A, OR group [clause B]] becomes an SClauseGroup whose children are [SClause A,
 * SClauseGroup OR [SClause B]]. Recursion depth equals the nesting depth of the tree.
 */
namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DomainModel.Pipelines.Filter;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
    using ObmeDor.SerializationModel;
    using Pelvazo.Text;

    [SingleInstanceAttribute(As = new[] { typeof(IClauseGroupConverter) })]
    public class ClauseGroupConverter : ReferenceTypeConverter<IMutableClauseGroup<Clause>, SClauseGroup>, IClauseGroupConverter
    {
        // Handles the leaf nodes. It is set once in the constructor, so the shared instance keeps
        // no per-call state.
        private IClauseConverter clauseConverter;

        public ClauseGroupConverter(IClauseConverter clauseConverter)
        {
            this.clauseConverter = clauseConverter;
        }

        #region IReferenceTypeConverter

        protected override SClauseGroup ToSerializationModelWhenNotNull(IMutableClauseGroup<Clause> domainModel)
        {
            SClauseGroup serializationRoot = new SClauseGroup()
            {
                Id = domainModel.Id,
                LogicalOperator = domainModel.LogicalOperator.ConvertByName<SLogicalOperator>(),
            };

            // The foreach keeps the child order, which matters for how the serialized tree reads
            // back.
            foreach (var domainNode in domainModel.Children)
            {
                serializationRoot.Children.Add(this.CreateSerializationModelChildNode(domainNode));
            }

            return serializationRoot;
        }

        private SFilterNode CreateSerializationModelChildNode(IMutableFilterNode<Clause> domainNode)
        {
            // Groups are tested first because a group is also a filter node. Anything that is not
            // a group is cast to Clause, and any other node type throws InvalidCastException.
            if (domainNode is IMutableClauseGroup<Clause> childClauseGroup)
            {
                // This goes through the public ToSerializationModel rather than the WhenNotNull
                // override, so nested groups take the same entry path as the root.
                return this.ToSerializationModel(childClauseGroup);
            }
            else
            {
                return this.clauseConverter.ToSerializationModel((Clause)domainNode);
            }
        }

        protected override IMutableClauseGroup<Clause> ToDomainModelWhenNotNull(SClauseGroup serializationModel)
        {
            var clauseGroup = ClauseGroup.CreateClauseGroup<Clause>(serializationModel.Id);
            // The operator is mapped between the two enum types with ConvertByName, mirroring the
            // serialization direction.
            clauseGroup.SetLogicalOperator(serializationModel.LogicalOperator.ConvertByName<LogicalOperator>());

            foreach (var serializationNode in serializationModel.Children)
            {
                clauseGroup.AddNode(this.CreateDomainModelChildNode(serializationNode));
            }

            return clauseGroup;
        }

		private IMutableFilterNode<Clause> CreateDomainModelChildNode(SFilterNode serializationNode)
		{
			// A serialized child that is not an SClauseGroup is assumed to be an SClause, and the
			// cast throws InvalidCastException otherwise.
			if (serializationNode is SClauseGroup group)
			{
				return this.ToDomainModel(group);
			}
			else
			{
				return this.clauseConverter.ToDomainModel((SClause)serializationNode);
			}
		}
        #endregion
    }
}
