namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Display texts of <see cref="TimestampComparisonOperator"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.TimestampComparisonOperatorText).
    /// </summary>
    public class TimestampComparisonOperatorText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal TimestampComparisonOperatorText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.TimestampComparisonOperatorText", typeof(TimestampComparisonOperatorText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string GreaterThanOrEqualTo => ResourceManager.GetString("GreaterThanOrEqualTo", resourceCulture);

        public static string GreaterThan => ResourceManager.GetString("GreaterThan", resourceCulture);
    }
}
