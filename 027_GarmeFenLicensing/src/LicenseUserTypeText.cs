/*
 * Gives typed access to four localized user-type names through one ResourceManager created on
 * first use. Each property looks up its key at read time in Culture, or in the current UI culture
 * when Culture is null, so a change to Culture affects the next read.
 */
using System.Globalization;
using System.Resources;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Names of the licence user types (LicenseUserTypeText.resx).
    /// </summary>
    public class LicenseUserTypeText
    {
        private static ResourceManager _resourceManager;

        internal LicenseUserTypeText()
        {
        }

        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("GarmeFen.Licensing.LicenseUserTypeText", typeof(LicenseUserTypeText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Consumer => ResourceManager.GetString("Consumer", Culture);

        public static string Designer => ResourceManager.GetString("Designer", Culture);

        public static string Excluded => ResourceManager.GetString("Excluded", Culture);

        public static string Partner => ResourceManager.GetString("Partner", Culture);
    }
}
