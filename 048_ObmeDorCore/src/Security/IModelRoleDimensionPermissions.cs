/*
 * Holds a role's permissions on one cube dimension. The attribute and its filter members are
 * replaced together through SetFilterMembers, so they change as a pair, while FilterMeasures can
 * be set on its own.
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleDimensionPermissions
	{
		CubeDimensionId CubeDimensionId { get; }
		string FriendlyName { get; }
		bool FilterMeasures { get; set; }
		IReadOnlyList<IModelRoleDimensionPermissionFilter> FilterMembers { get; }
		ModelRoleDimensionPermissionAttributeInfo Attribute { get; }
		void SetFilterMembers(ModelRoleDimensionPermissionAttributeInfo attribute, IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers);
	}
}
