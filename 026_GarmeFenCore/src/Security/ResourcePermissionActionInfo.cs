/*
 * Describes resource permission actions: its localized name and description come from
 * SecurityText, its actions are the ResourcePermissionAction enum, and a single shared Instance is
 * exposed.
 */
using System;

namespace GarmeFen.Core.Security
{
	public class ResourcePermissionActionInfo : IPermissionActionInfo
	{
		public string LocalizedPermissionsName
		{
			get { return SecurityText.ResourcePermissionActions; }
		}

		public string LocalizedPermissionsDescription
		{
			get { return SecurityText.ResourcePermissionActionsDescription; }
		}

		public Type ActionsEnum
		{
			get { return typeof(ResourcePermissionAction); }
		}

		public static readonly ResourcePermissionActionInfo Instance = new ResourcePermissionActionInfo();
	}
}
