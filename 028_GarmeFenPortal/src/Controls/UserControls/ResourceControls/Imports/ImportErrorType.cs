/*
 * Reasons an import can fail: timeouts, corrupt files, empty content, licensing, destination
 * restrictions, resources that already exist, resources too old or too new, and missing
 * permissions.
 */
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public enum ImportErrorType
    {
        SqlTimeout,

        FileCorrupt,
        
        NoResources,

        AllUnlicensed,

        SomeUnlicensed,

        DestinationIsSystemContent,

        DestinationIsReadOnlyContent,

        ResourcesExist,

        NoResourcesAfterConflict,

        ResourcesTooOld,
        ResourcesFromFuture,
        NoRequiredPermissions
    }
}
