/*
 * Rebuilds a read-only clause group of relationship clauses from the root group state, given the
 * flexible relationship state and reference helpers.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IRelationshipClauseGroupHydrater
    {
        IReadOnlyClauseGroup<IRelationshipClause> Hydrate(IClauseGroupState<IRelationshipClauseState> rootClauseGroupState, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
