/*
 * Creates the root relationship clause group from its stored state. It is registered as a single
 * instance behind its interface and keeps only the clause hydrater. It passes that hydrater, with
 * the relationship state, parent-pipeline judge and reference factory, to the
 * RelationshipClauseGroup it returns.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
	[SingleInstance(As: new []{typeof(IRelationshipClauseGroupHydrater)})]
	public class RelationshipClauseGroupHydrater : IRelationshipClauseGroupHydrater
	{
		private readonly IRelationshipClauseHydrater relationshipClauseHydrater;

		public RelationshipClauseGroupHydrater(IRelationshipClauseHydrater relationshipClauseHydrater)
		{
			this.relationshipClauseHydrater = relationshipClauseHydrater;
		}

		public IReadOnlyClauseGroup<IRelationshipClause> Hydrate(IClauseGroupState<IRelationshipClauseState> rootClauseGroupState, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			return new RelationshipClauseGroup(relationshipClauseHydrater, rootClauseGroupState, flexibleRelationshipState, isParentPipelineJudge, pipelineReferenceFactory);
		}
	}
}
