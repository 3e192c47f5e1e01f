using System;

namespace ObmeDor.Core.Security
{
	/// <summary>
	/// A role's dimension filter that lets through one cube member, named by its unique name.
	/// </summary>
	public class ModelRoleDimensionPermissionCubeMemberFilter : IModelRoleDimensionPermissionFilter
	{
		public ModelRoleDimensionPermissionCubeMemberFilter(Guid id, string dimensionName, string hierarchyName, string uniqueName, string friendlyName)
		{
			Id = id;
			DimensionName = dimensionName;
			HierarchyName = hierarchyName;
			UniqueName = uniqueName;
			FriendlyName = friendlyName;
		}

		public Guid Id { get; }
		public string DimensionName { get; }
		public string HierarchyName { get; }
		public string UniqueName { get; }
		public string FriendlyName { get; }
	}
}
