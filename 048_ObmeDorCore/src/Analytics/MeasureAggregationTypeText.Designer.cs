namespace ObmeDor.Core.Analytics
{
    /// <summary>
    /// Display texts of <see cref="MeasureAggregationType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Analytics.MeasureAggregationTypeText).
    /// </summary>
    public class MeasureAggregationTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MeasureAggregationTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Analytics.MeasureAggregationTypeText", typeof(MeasureAggregationTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Sum => ResourceManager.GetString("Sum", resourceCulture);

        public static string Min => ResourceManager.GetString("Min", resourceCulture);

        public static string Max => ResourceManager.GetString("Max", resourceCulture);

        public static string Average => ResourceManager.GetString("Average", resourceCulture);

        public static string DistinctCount => ResourceManager.GetString("DistinctCount", resourceCulture);

        public static string LastNonEmpty => ResourceManager.GetString("LastNonEmpty", resourceCulture);

        public static string LastChild => ResourceManager.GetString("LastChild", resourceCulture);
    }
}
