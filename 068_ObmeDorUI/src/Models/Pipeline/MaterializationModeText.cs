/*
 * Returns display texts for the five pipeline materialization modes: auto, view, table, optimized
 * for reporting and track changes. Each is read by key from the embedded resources through one
 * lazily created ResourceManager using the static Culture.
 */
namespace ObmeDor.UI.Models.Pipeline
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(MaterializationModeText))], read from the embedded MaterializationModeText resources
    /// (manifest name ObmeDor.UI.Models.Pipeline.MaterializationModeText.resources) under "EnumName_Value".
    /// </summary>
    public class MaterializationModeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal MaterializationModeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Pipeline.MaterializationModeText", typeof(MaterializationModeText).Assembly);

        /// <summary>
        /// Shared by every property in this class and static, so setting it changes these texts
        /// everywhere in the process.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The key strings repeat the property names exactly; a typo in either shows only as null
        /// text at run time.
        /// </summary>
        public static string MaterializationMode_Auto => ResourceManager.GetString("MaterializationMode_Auto", Culture);
        public static string MaterializationMode_View => ResourceManager.GetString("MaterializationMode_View", Culture);
        public static string MaterializationMode_Table => ResourceManager.GetString("MaterializationMode_Table", Culture);
        public static string MaterializationMode_OptimizedForReporting => ResourceManager.GetString("MaterializationMode_OptimizedForReporting", Culture);
        public static string MaterializationMode_TrackChanges => ResourceManager.GetString("MaterializationMode_TrackChanges", Culture);
    }
}
