/*
 * Expose the default calendar hierarchy names as static properties; each one looks itself up by
 * its own key in one shared, lazily built ResourceManager.
 */
namespace ObmeDor.Core.Date
{
    /// <summary>
    /// Texts of the calendar hierarchies (text class; reads the ResourceManager names ObmeDor.Core.Date.CalendarHierarchyText,
    /// shipped as CalendarHierarchyText.resx): the default hierarchies' names.
    /// </summary>
    public class CalendarHierarchyText
    {
        /// <summary>
        /// Created on the first ResourceManager read and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// All members are static, and the internal constructor keeps other assemblies from making
        /// instances.
        /// </summary>
        internal CalendarHierarchyText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Date.CalendarHierarchyText", typeof(CalendarHierarchyText).Assembly);

        /// <summary>
        /// While null, ResourceManager.GetString uses the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each key equals the property name; a key missing from the resources yields null.
        /// </summary>
        public static string Calendar_YQMD => ResourceManager.GetString("Calendar_YQMD", Culture);
        public static string Calendar_YWD => ResourceManager.GetString("Calendar_YWD", Culture);
        public static string Fiscal_YQMD => ResourceManager.GetString("Fiscal_YQMD", Culture);
        public static string Fiscal_YWD => ResourceManager.GetString("Fiscal_YWD", Culture);
        public static string Fiscal_DefaultName => ResourceManager.GetString("Fiscal_DefaultName", Culture);
        public static string Regular_DefaultName => ResourceManager.GetString("Regular_DefaultName", Culture);
    }
}
