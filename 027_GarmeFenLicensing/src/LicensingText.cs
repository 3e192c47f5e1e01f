/*
 * Serves the licence checks' localized titles, in-use details, failures and errors, each read by
 * key at call time from the LicensingText resources. One ResourceManager is built on the first
 * read and reused. When Culture is set, it overrides the current UI culture for every lookup.
 * Nothing is cached per string, so a change to Culture takes effect on the next read. A key
 * missing from every culture's resources yields null rather than an exception.
 */
using System.Globalization;
using System.Resources;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Licence check texts (LicensingText.resx).
    /// </summary>
    public class LicensingText
    {
        /// <summary>
        /// Shared by all properties; the ResourceManager getter fills it and never resets it.
        /// </summary>
        private static ResourceManager _resourceManager;

        internal LicensingText()
        {
        }

        /// <summary>
        /// If no resource set with this base name is embedded in the assembly, GetString throws
        /// MissingManifestResourceException instead of returning null.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("GarmeFen.Licensing.LicensingText", typeof(LicensingText).Assembly);

        /// <summary>
        /// Null by default, which lets GetString use the thread's current UI culture. It is static,
        /// so setting it affects every caller in the process.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each InUse detail has a FilteredByExcludedEmails twin under its own key; the two are
        /// looked up independently, so each needs its own translation.
        /// </summary>
        public static string Details_ConsumersInUse => ResourceManager.GetString("Details_ConsumersInUse", Culture);

        public static string Details_ConsumersInUseFilteredByExcludedEmails => ResourceManager.GetString("Details_ConsumersInUseFilteredByExcludedEmails", Culture);

        public static string Details_DesignersInUse => ResourceManager.GetString("Details_DesignersInUse", Culture);

        public static string Details_DesignersInUseFilteredByExcludedEmails => ResourceManager.GetString("Details_DesignersInUseFilteredByExcludedEmails", Culture);

        public static string Details_PartnersInUse => ResourceManager.GetString("Details_PartnersInUse", Culture);

        public static string Details_PartnersInUseFilteredByExcludedEmails => ResourceManager.GetString("Details_PartnersInUseFilteredByExcludedEmails", Culture);

        /// <summary>
        /// PelvazoLicensingText reads this key from the same resources, so changing its text
        /// changes the output of both classes.
        /// </summary>
        public static string Details_UserCountRestrictionInUse => ResourceManager.GetString("Details_UserCountRestrictionInUse", Culture);

        public static string Details_UserCountWithExcludedEmailsRestrictionInUse => ResourceManager.GetString("Details_UserCountWithExcludedEmailsRestrictionInUse", Culture);

        public static string Details_UsersInUse => ResourceManager.GetString("Details_UsersInUse", Culture);

        public static string Details_UsersInUseFilteredByExcludedEmails => ResourceManager.GetString("Details_UsersInUseFilteredByExcludedEmails", Culture);

        public static string Details_ViewerCountRestrictionInUse => ResourceManager.GetString("Details_ViewerCountRestrictionInUse", Culture);

        public static string Details_WarehouseSizeRestriction => ResourceManager.GetString("Details_WarehouseSizeRestriction", Culture);

        public static string Error_UnlicensedFeatures => ResourceManager.GetString("Error_UnlicensedFeatures", Culture);

        public static string Failure_ConsumerCountExceeded => ResourceManager.GetString("Failure_ConsumerCountExceeded", Culture);

        public static string Failure_DesignerCountExceeded => ResourceManager.GetString("Failure_DesignerCountExceeded", Culture);

        public static string Failure_NoAccessPoint => ResourceManager.GetString("Failure_NoAccessPoint", Culture);

        public static string Failure_NoLicenseTermsDefined => ResourceManager.GetString("Failure_NoLicenseTermsDefined", Culture);

        public static string Failure_NotLicensedToView => ResourceManager.GetString("Failure_NotLicensedToView", Culture);

        public static string Failure_PartnerCountExceeded => ResourceManager.GetString("Failure_PartnerCountExceeded", Culture);

        public static string Failure_Restriction => ResourceManager.GetString("Failure_Restriction", Culture);

        public static string Failure_SolutionRestriction => ResourceManager.GetString("Failure_SolutionRestriction", Culture);

        public static string Failure_UserCountRestriction => ResourceManager.GetString("Failure_UserCountRestriction", Culture);

        public static string Failure_UsersCountExceeded => ResourceManager.GetString("Failure_UsersCountExceeded", Culture);

        /// <summary>
        /// Shared with PelvazoLicensingText under the same key, like the other restriction texts
        /// that class exposes.
        /// </summary>
        public static string LicenseHasNotBeenUpdatedForTooLong => ResourceManager.GetString("LicenseHasNotBeenUpdatedForTooLong", Culture);

        public static string Title_ConsumerCount => ResourceManager.GetString("Title_ConsumerCount", Culture);

        public static string Title_DesignerCount => ResourceManager.GetString("Title_DesignerCount", Culture);

        public static string Title_PartnerCount => ResourceManager.GetString("Title_PartnerCount", Culture);

        public static string Title_UsersCount => ResourceManager.GetString("Title_UsersCount", Culture);

        public static string Title_WarehouseStorage => ResourceManager.GetString("Title_WarehouseStorage", Culture);
    }
}
