/*
 * Creates one relationship clause node from its state and its parent group. It is registered as a
 * single instance and stores only the primary-key expression hydrater. It hands that hydrater,
 * with the relationship state, parent-pipeline judge and reference factory, to each new
 * RelationshipClause, so the clause receives everything needed to hydrate its primary-key
 * expression.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
	[SingleInstance(As: new []{typeof(IRelationshipClauseHydrater)})]
	public class RelationshipClauseHydrater : IRelationshipClauseHydrater
	{
		private readonly IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater primaryKeyClauseExpressionHydrater;

		public RelationshipClauseHydrater(IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater primaryKeyClauseExpressionHydrater)
		{
			this.primaryKeyClauseExpressionHydrater = primaryKeyClauseExpressionHydrater;
		}

		public IReadOnlyFilterNode<IRelationshipClause> CreateRelationshipClause(IRelationshipClauseState relationshipClauseState, IReadOnlyClauseGroup<IRelationshipClause> parent, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			return new RelationshipClause(relationshipClauseState, parent, flexibleRelationshipState, primaryKeyClauseExpressionHydrater, isParentPipelineJudge, pipelineReferenceFactory);
		}
	}
}
