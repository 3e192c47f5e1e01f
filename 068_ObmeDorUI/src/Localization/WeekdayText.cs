/*
 * Provides localized names for the seven weekdays, Sunday first, each read by a Weekday_Day key
 * from the embedded resources through one shared ResourceManager in the static Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(WeekdayText))], read from the embedded WeekdayText resources
    /// (manifest name ObmeDor.UI.Localization.WeekdayText.resources) under "EnumName_Value".
    /// </summary>
    public class WeekdayText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal WeekdayText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.WeekdayText", typeof(WeekdayText).Assembly);

        /// <summary>
        /// Static and shared, so setting it switches the language of every weekday name read
        /// afterwards; left null, the thread's CurrentUICulture decides.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The properties run Sunday to Saturday, the same order as System.DayOfWeek, though
        /// lookups go by key and not by position.
        /// </summary>
        public static string Weekday_Sunday => ResourceManager.GetString("Weekday_Sunday", Culture);
        public static string Weekday_Monday => ResourceManager.GetString("Weekday_Monday", Culture);
        public static string Weekday_Tuesday => ResourceManager.GetString("Weekday_Tuesday", Culture);
        public static string Weekday_Wednesday => ResourceManager.GetString("Weekday_Wednesday", Culture);
        public static string Weekday_Thursday => ResourceManager.GetString("Weekday_Thursday", Culture);
        public static string Weekday_Friday => ResourceManager.GetString("Weekday_Friday", Culture);
        public static string Weekday_Saturday => ResourceManager.GetString("Weekday_Saturday", Culture);
    }
}
