/*
 * Copies a group of relationship clause states and returns the result as a clause group of the
 * same clause type.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipClauseCopier
	{
		IClauseGroupState<IRelationshipClauseState> CopyClauseGroup(IClauseGroupState<IRelationshipClauseState> clauseGroup);
	}
}
