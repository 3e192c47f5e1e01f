namespace ObmeDor.Core.IncrementalLoad.Auto
{
    /// <summary>
    /// Display texts of <see cref="ActiveDataRange"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.Auto.ActiveDataRangeText).
    /// </summary>
    public class ActiveDataRangeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ActiveDataRangeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.Auto.ActiveDataRangeText", typeof(ActiveDataRangeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Inactive => ResourceManager.GetString("Inactive", resourceCulture);

        public static string OneMonth => ResourceManager.GetString("OneMonth", resourceCulture);

        public static string ThreeMonths => ResourceManager.GetString("ThreeMonths", resourceCulture);

        public static string SixMonths => ResourceManager.GetString("SixMonths", resourceCulture);

        public static string OneYear => ResourceManager.GetString("OneYear", resourceCulture);

        public static string TwoYears => ResourceManager.GetString("TwoYears", resourceCulture);

        public static string FiveYears => ResourceManager.GetString("FiveYears", resourceCulture);

        public static string TenYears => ResourceManager.GetString("TenYears", resourceCulture);

        public static string AllActive => ResourceManager.GetString("AllActive", resourceCulture);
    }
}
