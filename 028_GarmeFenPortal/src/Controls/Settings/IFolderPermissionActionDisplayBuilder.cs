/*
 * Builds a display item for a folder permission action given as System.Enum, so any enum value is
 * passed boxed.
 */
namespace GarmeFen.Portal.Controls.Settings;

public interface IFolderPermissionActionDisplayBuilder
{
	FolderPermissionActionDisplay BuildFolderPermissionItem(System.Enum action);
}
