/*
 * Reports global permission actions with a localized name, an empty description, and
 * GlobalPermissionAction as their action enum.
 */
using System;

namespace GarmeFen.Core.Security
{
	public class GlobalPermissionActionInfo : IPermissionActionInfo
	{
		public string LocalizedPermissionsName
		{
			get { return SecurityText.GlobalPermissionActionsName; }
		}

		public string LocalizedPermissionsDescription
		{
			get { return String.Empty; }
		}

		public Type ActionsEnum
		{
			get { return typeof(GlobalPermissionAction); }
		}
	}
}
