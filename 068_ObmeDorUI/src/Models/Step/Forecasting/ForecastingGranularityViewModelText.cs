/*
 * Each property looks up its own key through one ResourceManager that is shared by the whole class
 * and created on first use, together with the optional Culture override. Callers need no setup,
 * because the first read of any text builds the manager. The class never caches the strings
 * themselves, only the manager.
 */
namespace ObmeDor.UI.Models.Step.Forecasting
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(ForecastingGranularityViewModelText))], read from the embedded ForecastingGranularityViewModelText resources
    /// (manifest name ObmeDor.UI.Models.Step.Forecasting.ForecastingGranularityViewModelText.resources) under "EnumName_Value".
    /// </summary>
    public class ForecastingGranularityViewModelText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ForecastingGranularityViewModelText()
        {
        }

        /// <summary>
        /// Built on the first read of any text, then reused for every later lookup this class
        /// makes.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Forecasting.ForecastingGranularityViewModelText", typeof(ForecastingGranularityViewModelText).Assembly);

        /// <summary>
        /// When this is null, GetString uses the calling thread's current UI culture. Setting it
        /// changes every text of this class at once.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Every read calls GetString again, so a Culture change shows on the next read. A key
        /// found in no culture's resources gives null.
        /// </summary>
        public static string ForecastingGranularityViewModel_Year => ResourceManager.GetString("ForecastingGranularityViewModel_Year", Culture);
        public static string ForecastingGranularityViewModel_Semester => ResourceManager.GetString("ForecastingGranularityViewModel_Semester", Culture);
        public static string ForecastingGranularityViewModel_Quarter => ResourceManager.GetString("ForecastingGranularityViewModel_Quarter", Culture);
        public static string ForecastingGranularityViewModel_Month => ResourceManager.GetString("ForecastingGranularityViewModel_Month", Culture);
        public static string ForecastingGranularityViewModel_Week => ResourceManager.GetString("ForecastingGranularityViewModel_Week", Culture);
    }
}
