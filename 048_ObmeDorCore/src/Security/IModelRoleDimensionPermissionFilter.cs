/*
 * Identifies one member filter by dimension and hierarchy, with a display name.
 */
using System;

namespace ObmeDor.Core.Security
{
	
	public interface IModelRoleDimensionPermissionFilter
	{
		Guid Id { get; }
		string DimensionName { get; }
		string HierarchyName { get; }
		string FriendlyName { get; }
	}
}
