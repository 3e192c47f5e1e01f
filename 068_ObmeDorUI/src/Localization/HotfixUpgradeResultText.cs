/*
 * Maps the three hotfix upgrade results to localized texts: each static property reads the key of
 * its own name from a single lazily built ResourceManager, in the culture held by Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(HotfixUpgradeResultText))], read from the embedded HotfixUpgradeResultText resources
    /// (manifest name ObmeDor.UI.Localization.HotfixUpgradeResultText.resources) under "EnumName_Value".
    /// </summary>
    public class HotfixUpgradeResultText
    {
        /// <summary>
        /// Holds the manager after the first ResourceManager read, so later lookups reuse it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal HotfixUpgradeResultText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.HotfixUpgradeResultText", typeof(HotfixUpgradeResultText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Every read repeats the lookup, and a key missing from all resource sets returns null.
        /// </summary>
        public static string HotfixUpgradeResult_NoHotFixAvailable => ResourceManager.GetString("HotfixUpgradeResult_NoHotFixAvailable", Culture);
        public static string HotfixUpgradeResult_NoHigherHotfixVersion => ResourceManager.GetString("HotfixUpgradeResult_NoHigherHotfixVersion", Culture);
        public static string HotfixUpgradeResult_UpgradedToHotfix => ResourceManager.GetString("HotfixUpgradeResult_UpgradedToHotfix", Culture);
    }
}
