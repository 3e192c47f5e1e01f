/*
 * Maps the four column-selection job codes to localized texts, each property reading the key of
 * its own name from a lazily created ResourceManager in the culture set in Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(ChangeColumnSelectionJobCodeText))], read from the embedded ChangeColumnSelectionJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.ChangeColumnSelectionJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class ChangeColumnSelectionJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ChangeColumnSelectionJobCodeText()
        {
        }

        /// <summary>
        /// Built once, on first access, from this type's own assembly, then shared by all
        /// properties.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ChangeColumnSelectionJobCodeText", typeof(ChangeColumnSelectionJobCodeText).Assembly);

        /// <summary>
        /// Left null, lookups fall back to the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each read repeats the lookup, so a change to Culture applies from the next read; a
        /// missing key yields null rather than throwing.
        /// </summary>
        public static string ChangeColumnSelectionJobCode_UpdateColumnSelection => ResourceManager.GetString("ChangeColumnSelectionJobCode_UpdateColumnSelection", Culture);
        public static string ChangeColumnSelectionJobCode_ConfigureForDataSource => ResourceManager.GetString("ChangeColumnSelectionJobCode_ConfigureForDataSource", Culture);
        public static string ChangeColumnSelectionJobCode_ImportSourceLookups => ResourceManager.GetString("ChangeColumnSelectionJobCode_ImportSourceLookups", Culture);
        public static string ChangeColumnSelectionJobCode_PopulateAnalytics => ResourceManager.GetString("ChangeColumnSelectionJobCode_PopulateAnalytics", Culture);
    }
}
