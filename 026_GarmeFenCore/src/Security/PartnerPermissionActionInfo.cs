/*
 * Describes partner permission actions by giving the enum type that lists them and the localized
 * name and description text.
 */
using System;

namespace GarmeFen.Core.Security
{
    public class PartnerPermissionActionInfo : IPermissionActionInfo
    {
        /// <summary>
        /// This is a shared instance, which works because the class keeps no state.
        /// </summary>
        public static readonly IPermissionActionInfo Instance = new PartnerPermissionActionInfo();

        public string LocalizedPermissionsDescription => SecurityText.PartnerPermissionActionDescription;

        public Type ActionsEnum => typeof(PartnerPermissionAction);

        public string LocalizedPermissionsName => SecurityText.PartnerPermissionActionName;
    }
}
