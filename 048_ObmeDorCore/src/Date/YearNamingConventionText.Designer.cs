namespace ObmeDor.Core.Date
{
    /// <summary>
    /// Display texts of <see cref="YearNamingConvention"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Date.YearNamingConventionText).
    /// </summary>
    public class YearNamingConventionText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal YearNamingConventionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Date.YearNamingConventionText", typeof(YearNamingConventionText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string StartYearSlashEndYear => ResourceManager.GetString("StartYearSlashEndYear", resourceCulture);

        public static string EndYear => ResourceManager.GetString("EndYear", resourceCulture);

        public static string StartYear => ResourceManager.GetString("StartYear", resourceCulture);
    }
}
