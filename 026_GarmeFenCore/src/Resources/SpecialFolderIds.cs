/*
 * Defines three special-folder ids as typed string values and maps each one to a localized caption
 * through an extension method on the id.
 */
using GarmeFen.Core.Settings;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources
{
    public static class SpecialFolderIds
    {
        public static readonly SpecialFolderId InstalledContent = new SpecialFolderId("InstalledContent");
        public static readonly SpecialFolderId InstalledTestContent = new SpecialFolderId("InstalledTestContent");
        public static readonly SpecialFolderId UpgradeLogs = new SpecialFolderId("UpgradeLogs");

        /// <summary>
        /// Tests the id against the three known values in turn and returns the text resource for
        /// the first match.
        /// </summary>
        public static string GetCaption(this SpecialFolderId specialFolderId)
        {
            if (specialFolderId == InstalledContent)
            {
                return CoreSettingsText.InstalledContentSpecialFolder;
            }

            if (specialFolderId == InstalledTestContent)
            {
                return CoreSettingsText.InstalledTestingContentSpecialFolder;
            }

            if (specialFolderId == UpgradeLogs)
            {
                return CoreResourceText.UpgradeReportFolderName;
            }

            // Any other id gives null, so callers must handle a missing caption.
            return null;
        }
    }

    public class SpecialFolderId : TypedString
    {
        public SpecialFolderId(string value)
            : base(value)
        {
        }
    }
}
