/*
 * Supplies localized texts for the two data source model update job codes. Each is read from a
 * shared, lazily created ResourceManager under the key of its own name, in the culture set by
 * Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(DataSourceModelUpdateJobCodeText))], read from the embedded DataSourceModelUpdateJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.DataSourceModelUpdateJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class DataSourceModelUpdateJobCodeText
    {
        /// <summary>
        /// Assigned by the first ResourceManager access and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataSourceModelUpdateJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataSourceModelUpdateJobCodeText", typeof(DataSourceModelUpdateJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each read performs a new lookup, and a missing key returns null.
        /// </summary>
        public static string DataSourceModelUpdateJobCode_Initializing => ResourceManager.GetString("DataSourceModelUpdateJobCode_Initializing", Culture);
        public static string DataSourceModelUpdateJobCode_SaveDataSourceAndPipelines => ResourceManager.GetString("DataSourceModelUpdateJobCode_SaveDataSourceAndPipelines", Culture);
    }
}
