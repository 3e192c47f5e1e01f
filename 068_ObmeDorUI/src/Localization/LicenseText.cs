/*
 * Exposes the two licence texts about the data-source count restriction, a short failure text and
 * its details, each read on every access from the embedded resources in the static Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's licence restriction texts, read from the embedded LicenseText resources
    /// (manifest name ObmeDor.UI.Localization.LicenseText.resources).
    /// </summary>
    public class LicenseText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal LicenseText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.LicenseText", typeof(LicenseText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The Failure_ and Details_ keys share the restriction suffix, so the short text and its
        /// longer explanation stay paired by key.
        /// </summary>
        public static string Failure_DataSourcesCountRestriction => ResourceManager.GetString("Failure_DataSourcesCountRestriction", Culture);

        public static string Details_DataSourcesCountRestriction => ResourceManager.GetString("Details_DataSourcesCountRestriction", Culture);
    }
}
