/*
 * Creates one read-only filter node for a relationship clause from its state. It receives its
 * parent clause group, the flexible relationship state and reference helpers.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IRelationshipClauseHydrater
    {
        IReadOnlyFilterNode<IRelationshipClause> CreateRelationshipClause(IRelationshipClauseState relationshipClauseState, IReadOnlyClauseGroup<IRelationshipClause> parent, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
