/*
 * Turns a permission action enum value into a display row for the folder permission settings. It
 * pairs the action's name with its localized label and description, and flags whether the action
 * appears in the public-only default folder permission list. The builder is registered as one
 * shared instance under its interface, and it holds no state.
 */
using Autofac.AttributeExtensions;
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controls.Settings
{
    public class FolderPermissionActionDisplay
    {
        public string PermissionActionId { get; set; }

        public string LocalizedPermissionAction { get; set; }

        public string LocalizedPermissionActionDescription { get; set; }

        public bool ApplyInPublicOnly { get; set; }
    }

    [SingleInstance(As = new[] { typeof(IFolderPermissionActionDisplayBuilder) })]
    public class FolderPermissionActionDisplayBuilder : IFolderPermissionActionDisplayBuilder
    {
        // Permissions.GetActionName produces the row's ID. The same name is then checked against
        // DefaultRolePermissions.ApplyInPublicOnlyFolderPermissions.Actions, so the
        // ApplyInPublicOnly flag depends on how that name is spelled.
        public FolderPermissionActionDisplay BuildFolderPermissionItem(Enum action)
        {
            var actionName = Permissions.GetActionName(action);
            var folderPermissionActionDisplay = new FolderPermissionActionDisplay
            {
                PermissionActionId = actionName,
                LocalizedPermissionAction = action.GetLocalized(),
                LocalizedPermissionActionDescription = action.GetLocalizedDescription(),
                ApplyInPublicOnly = DefaultRolePermissions.ApplyInPublicOnlyFolderPermissions.Actions.Contains(actionName),
            };
            return folderPermissionActionDisplay;
        }
    }
}
