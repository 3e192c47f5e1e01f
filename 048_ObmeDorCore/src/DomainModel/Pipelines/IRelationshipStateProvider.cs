/*
 * A source of cube and flexible relationship states, each held as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipStateProvider
	{
		IReadOnlyList<ICubeRelationshipState> CubeRelationshipStates { get; }

		IReadOnlyList<IFlexibleRelationshipState> FlexibleRelationshipStates { get; }
	}
}
