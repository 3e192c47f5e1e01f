/*
 * Rebuilds primary key clause expressions of a flexible relationship from stored state. Hydrate
 * works with the general expression interface, while HydrateColumnClause takes and returns the
 * concrete column clause types. Both need the relationship state, a parent-pipeline judge and a
 * pipeline reference factory.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater
    {
        IFlexibleRelationshipPrimaryKeyClauseExpression Hydrate(IFlexibleRelationshipPrimaryKeyClauseExpressionState expressionState, IFlexibleRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
        FlexibleRelationshipPrimaryKeyColumnClauseExpression HydrateColumnClause(FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expressionState, IFlexibleRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
