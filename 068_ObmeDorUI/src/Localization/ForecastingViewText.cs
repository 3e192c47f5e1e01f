namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The forecasting step's texts (its summary rows), read from the embedded ForecastingViewText resources
    /// (manifest name ObmeDor.UI.Localization.ForecastingViewText.resources).
    /// </summary>
    public class ForecastingViewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ForecastingViewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ForecastingViewText", typeof(ForecastingViewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string TimeColumn => ResourceManager.GetString("TimeColumn", Culture);

        public static string ValueColumn => ResourceManager.GetString("ValueColumn", Culture);
    }
}
