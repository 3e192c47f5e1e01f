/*
 * Gives display texts for the three calculation types, SQL expression, time-zone conversion and
 * template. Each is fetched by its EnumName_Value key from the embedded resources on every read.
 */
namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(CalculationTypeText))], read from the embedded CalculationTypeText resources
    /// (manifest name ObmeDor.UI.Models.Pipeline.Calculations.CalculationTypeText.resources) under "EnumName_Value".
    /// </summary>
    public class CalculationTypeText
    {
        /// <summary>
        /// Null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal CalculationTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Pipeline.Calculations.CalculationTypeText", typeof(CalculationTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Nothing is cached per property: each read calls GetString again, so a change to Culture
        /// shows on the next read.
        /// </summary>
        public static string CalculationType_SqlExpression => ResourceManager.GetString("CalculationType_SqlExpression", Culture);
        public static string CalculationType_TimeZoneConversion => ResourceManager.GetString("CalculationType_TimeZoneConversion", Culture);
        public static string CalculationType_Template => ResourceManager.GetString("CalculationType_Template", Culture);
    }
}
