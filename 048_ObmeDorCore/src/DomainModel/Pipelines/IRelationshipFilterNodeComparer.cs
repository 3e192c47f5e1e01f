/*
 * Tests whether two read-only filter nodes over relationship clauses are equivalent.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipFilterNodeComparer
	{
		bool AreEquivalent(IReadOnlyFilterNode<IRelationshipClause> node1, IReadOnlyFilterNode<IRelationshipClause> node2);
	}
}
