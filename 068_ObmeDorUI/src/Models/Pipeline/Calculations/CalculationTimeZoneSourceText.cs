/*
 * Provides texts for the three places a time-zone calculation can take its zone from: an input
 * column, a parameter or a time-zone id. Each is read by key from the embedded resources in the
 * static Culture.
 */
namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(CalculationTimeZoneSourceText))], read from the embedded CalculationTimeZoneSourceText resources
    /// (manifest name ObmeDor.UI.Models.Pipeline.Calculations.CalculationTimeZoneSourceText.resources) under "EnumName_Value".
    /// </summary>
    public class CalculationTimeZoneSourceText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CalculationTimeZoneSourceText()
        {
        }

        /// <summary>
        /// The base name is a literal string, so it stays tied to the resource file's manifest name
        /// even if the class is renamed or moved.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Pipeline.Calculations.CalculationTimeZoneSourceText", typeof(CalculationTimeZoneSourceText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string CalculationTimeZoneSource_InputColumn => ResourceManager.GetString("CalculationTimeZoneSource_InputColumn", Culture);
        public static string CalculationTimeZoneSource_Parameter => ResourceManager.GetString("CalculationTimeZoneSource_Parameter", Culture);
        public static string CalculationTimeZoneSource_TimeZoneId => ResourceManager.GetString("CalculationTimeZoneSource_TimeZoneId", Culture);
    }
}
