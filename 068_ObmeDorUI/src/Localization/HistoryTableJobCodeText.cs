/*
 * Gives the three history table job codes (clear, delete and compact) localized texts, each
 * property looking up its own name as a key in one ResourceManager created on first use.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(HistoryTableJobCodeText))], read from the embedded HistoryTableJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.HistoryTableJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class HistoryTableJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal HistoryTableJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.HistoryTableJobCodeText", typeof(HistoryTableJobCodeText).Assembly);

        /// <summary>
        /// Null means the current UI culture is used; any other value applies to all three texts.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The lookup runs on every read and yields null for a key found in no resource set.
        /// </summary>
        public static string HistoryTableJobCode_ClearHistory => ResourceManager.GetString("HistoryTableJobCode_ClearHistory", Culture);
        public static string HistoryTableJobCode_DeleteHistory => ResourceManager.GetString("HistoryTableJobCode_DeleteHistory", Culture);
        public static string HistoryTableJobCode_CompactHistory => ResourceManager.GetString("HistoryTableJobCode_CompactHistory", Culture);
    }
}
