/*
 * Describes a permission group by its localized name and description, plus the Type of the enum
 * that lists its actions.
 */
using System;

namespace GarmeFen.Core.Security
{
	public interface IPermissionActionInfo
	{
		string LocalizedPermissionsName { get; }
		string LocalizedPermissionsDescription { get; }
		Type ActionsEnum { get; }
	}
}
