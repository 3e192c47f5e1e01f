/*
 * Provides the temporal tag display texts through eight properties. Each one looks up its key in
 * the same lazily created ResourceManager, using one optional Culture for all of them. Nothing is
 * cached except the manager, so every read reflects the current culture setting. The first read of
 * any property creates the manager, so no setup call is needed.
 */
namespace ObmeDor.UI.Models.Step.Rest
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(TemporalEntityViewModelTagText))], read from the embedded TemporalEntityViewModelTagText resources
    /// (manifest name ObmeDor.UI.Models.Step.Rest.TemporalEntityViewModelTagText.resources) under "EnumName_Value".
    /// </summary>
    public class TemporalEntityViewModelTagText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal TemporalEntityViewModelTagText()
        {
        }

        /// <summary>
        /// The manager is created on the first text read, then kept for all later lookups of this
        /// class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Rest.TemporalEntityViewModelTagText", typeof(TemporalEntityViewModelTagText).Assembly);

        /// <summary>
        /// Null defers to the UI culture of the calling thread. A set value overrides it for all
        /// eight texts at once.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Fetched again on every read. When neither the chosen culture nor any fallback has the
        /// key, the result is null.
        /// </summary>
        public static string TemporalEntityViewModelTag_Date => ResourceManager.GetString("TemporalEntityViewModelTag_Date", Culture);
        public static string TemporalEntityViewModelTag_Time => ResourceManager.GetString("TemporalEntityViewModelTag_Time", Culture);
        public static string TemporalEntityViewModelTag_DateTime => ResourceManager.GetString("TemporalEntityViewModelTag_DateTime", Culture);
        public static string TemporalEntityViewModelTag_DateRange => ResourceManager.GetString("TemporalEntityViewModelTag_DateRange", Culture);
        public static string TemporalEntityViewModelTag_TimeRange => ResourceManager.GetString("TemporalEntityViewModelTag_TimeRange", Culture);
        public static string TemporalEntityViewModelTag_DateTimeRange => ResourceManager.GetString("TemporalEntityViewModelTag_DateTimeRange", Culture);
        public static string TemporalEntityViewModelTag_Duration => ResourceManager.GetString("TemporalEntityViewModelTag_Duration", Culture);
        /// <summary>
        /// Like the other properties, the key must match the resource entry name exactly, including
        /// its case.
        /// </summary>
        public static string TemporalEntityViewModelTag_SetTemporal => ResourceManager.GetString("TemporalEntityViewModelTag_SetTemporal", Culture);
    }
}
