/*
 * Exposes a subset of the licensing messages to the legacy checks, reading them by key from the
 * same resources as LicensingText. Its ResourceManager and Culture are its own static members.
 * Setting Culture here leaves LicensingText.Culture untouched, so the two classes can return
 * different languages for the same key.
 */
using System.Globalization;
using System.Resources;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// The legacy licence checks' texts: the same resources as LicensingText, under the name those checks read.
    /// </summary>
    public class PelvazoLicensingText
    {
        private static ResourceManager _resourceManager;

        internal PelvazoLicensingText()
        {
        }

        /// <summary>
        /// Loads the LicensingText base name, not one of its own, from the assembly holding this
        /// class, so a second ResourceManager instance serves the same resource set.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("GarmeFen.Licensing.LicensingText", typeof(PelvazoLicensingText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Details_UserCountRestrictionInUse => ResourceManager.GetString("Details_UserCountRestrictionInUse", Culture);

        public static string Details_UserCountWithExcludedEmailsRestrictionInUse => ResourceManager.GetString("Details_UserCountWithExcludedEmailsRestrictionInUse", Culture);

        public static string Details_ViewerCountRestrictionInUse => ResourceManager.GetString("Details_ViewerCountRestrictionInUse", Culture);

        public static string Details_WarehouseSizeRestriction => ResourceManager.GetString("Details_WarehouseSizeRestriction", Culture);

        public static string Failure_NoAccessPoint => ResourceManager.GetString("Failure_NoAccessPoint", Culture);

        public static string Failure_NoLicenseTermsDefined => ResourceManager.GetString("Failure_NoLicenseTermsDefined", Culture);

        public static string Failure_Restriction => ResourceManager.GetString("Failure_Restriction", Culture);

        public static string Failure_UserCountRestriction => ResourceManager.GetString("Failure_UserCountRestriction", Culture);

        public static string LicenseHasNotBeenUpdatedForTooLong => ResourceManager.GetString("LicenseHasNotBeenUpdatedForTooLong", Culture);
    }
}
