using GarmeFen.Core.Security;
using Pelvazo.Localization;
namespace GarmeFen.Resources
{
    [LocalizableEnum(typeof(ResourceText))]
    public enum FileFormat
    {
        None,
        /// <summary>
        /// Pdf and ChartImage need the Distribute action; Excel and Csv need the separate
        /// DistributeSpreadsheets action.
        /// </summary>
        [RequiresPermission(typeof(OrganizationPermissionAction), "Distribute")] Pdf,
        [RequiresPermission(typeof(OrganizationPermissionAction), "DistributeSpreadsheets")] Excel,
        [RequiresPermission(typeof(OrganizationPermissionAction), "DistributeSpreadsheets")] Csv,
        [RequiresPermission(typeof(OrganizationPermissionAction), "Distribute")] ChartImage,
        // Another version's format, named by 028's download menu (which leaves HTML generators out); no generator
        // here makes it.
        HTML,
    }
}
