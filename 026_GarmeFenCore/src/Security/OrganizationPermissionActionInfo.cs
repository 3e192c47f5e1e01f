/*
 * Describes the organization permission scope for permission listings: localized name and
 * description texts, and the OrganizationPermissionAction enum whose values make up the actions.
 */
namespace GarmeFen.Core.Security
{
    using System;

    public class OrganizationPermissionActionInfo : IPermissionActionInfo
    {
        /// <summary>
        /// Shared instance; the class holds no state, so one instance is enough.
        /// </summary>
        public readonly static OrganizationPermissionActionInfo Instance = new OrganizationPermissionActionInfo();

        public string LocalizedPermissionsDescription
        {
            get { return SecurityText.OrganizationPermissionActionDescription; }
        }

        public Type ActionsEnum
        {
            get { return typeof(OrganizationPermissionAction); }
        }

        public string LocalizedPermissionsName
        {
            get { return SecurityText.OrganizationPermissionActionName; }
        }
    }
}
