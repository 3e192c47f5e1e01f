/*
 * Contract moving a set of resources, given by id, under one destination Resource while applying a
 * ConflictResolution.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IMoveResourceTransaction
	{
		void MoveResources(IEnumerable<System.Guid> resourceIds, Resource destination, ConflictResolution conflictResolution);
	}
}
