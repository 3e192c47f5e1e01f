/*
 * Describes the resource design permission actions through one shared instance. It returns a
 * localized name and description from SecurityText, and the ResourceDesignPermissionAction enum
 * type that lists the actions.
 */
using System;

namespace GarmeFen.Core.Security
{
    public class ResourceDesignPermissionActionInfo : IPermissionActionInfo
    {
        public static readonly IPermissionActionInfo Instance = new ResourceDesignPermissionActionInfo();

        public string LocalizedPermissionsDescription
        {
            get { return SecurityText.ResourceDesignPermissionActionDescription; }
        }

        public Type ActionsEnum
        {
            get { return typeof(ResourceDesignPermissionAction); }
        }

        public string LocalizedPermissionsName
        {
            get { return SecurityText.ResourceDesignPermissionActionName; }
        }
    }
}
