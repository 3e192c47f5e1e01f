/*
 * Holds display texts for the six data-entry kinds: boolean, date, integer, numeric, string and
 * picklist. Each is read on every access from the embedded resources through one shared
 * ResourceManager in the class-wide Culture.
 */
namespace ObmeDor.UI.Models.Loader
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(DataEntryDataKindText))], read from the embedded DataEntryDataKindText resources
    /// (manifest name ObmeDor.UI.Models.Loader.DataEntryDataKindText.resources) under "EnumName_Value".
    /// </summary>
    public class DataEntryDataKindText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataEntryDataKindText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Loader.DataEntryDataKindText", typeof(DataEntryDataKindText).Assembly);

        /// <summary>
        /// Static, so one assignment changes the language for all callers; null means
        /// ResourceManager uses the calling thread's CurrentUICulture at each read.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string DataEntryDataKind_Boolean => ResourceManager.GetString("DataEntryDataKind_Boolean", Culture);
        public static string DataEntryDataKind_Date => ResourceManager.GetString("DataEntryDataKind_Date", Culture);
        public static string DataEntryDataKind_Integer => ResourceManager.GetString("DataEntryDataKind_Integer", Culture);
        public static string DataEntryDataKind_Numeric => ResourceManager.GetString("DataEntryDataKind_Numeric", Culture);
        public static string DataEntryDataKind_String => ResourceManager.GetString("DataEntryDataKind_String", Culture);
        /// <summary>
        /// A key missing for the chosen culture falls back through its parent cultures to the
        /// neutral resources before GetString returns null.
        /// </summary>
        public static string DataEntryDataKind_Picklist => ResourceManager.GetString("DataEntryDataKind_Picklist", Culture);
    }
}
