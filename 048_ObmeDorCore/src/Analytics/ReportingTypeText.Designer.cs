namespace ObmeDor.Core.Analytics
{
    /// <summary>
    /// Display texts of <see cref="ReportingType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Analytics.ReportingTypeText).
    /// </summary>
    public class ReportingTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ReportingTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Analytics.ReportingTypeText", typeof(ReportingTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Regular => ResourceManager.GetString("Regular", resourceCulture);

        public static string Date => ResourceManager.GetString("Date", resourceCulture);

        public static string DayOfMonth => ResourceManager.GetString("DayOfMonth", resourceCulture);

        public static string DayOfQuarter => ResourceManager.GetString("DayOfQuarter", resourceCulture);

        public static string DayOfWeek => ResourceManager.GetString("DayOfWeek", resourceCulture);

        public static string DayOfYear => ResourceManager.GetString("DayOfYear", resourceCulture);

        public static string FiscalDate => ResourceManager.GetString("FiscalDate", resourceCulture);

        public static string FiscalDayOfMonth => ResourceManager.GetString("FiscalDayOfMonth", resourceCulture);

        public static string FiscalDayOfQuarter => ResourceManager.GetString("FiscalDayOfQuarter", resourceCulture);

        public static string FiscalDayOfWeek => ResourceManager.GetString("FiscalDayOfWeek", resourceCulture);

        public static string FiscalDayOfYear => ResourceManager.GetString("FiscalDayOfYear", resourceCulture);

        public static string FiscalHalfYears => ResourceManager.GetString("FiscalHalfYears", resourceCulture);

        public static string FiscalHalfYearOfYear => ResourceManager.GetString("FiscalHalfYearOfYear", resourceCulture);

        public static string FiscalMonths => ResourceManager.GetString("FiscalMonths", resourceCulture);

        public static string FiscalMonthOfQuarter => ResourceManager.GetString("FiscalMonthOfQuarter", resourceCulture);

        public static string FiscalMonthOfYear => ResourceManager.GetString("FiscalMonthOfYear", resourceCulture);

        public static string FiscalQuarters => ResourceManager.GetString("FiscalQuarters", resourceCulture);

        public static string FiscalQuarterOfYear => ResourceManager.GetString("FiscalQuarterOfYear", resourceCulture);

        public static string FiscalWeeks => ResourceManager.GetString("FiscalWeeks", resourceCulture);

        public static string FiscalWeekOfYear => ResourceManager.GetString("FiscalWeekOfYear", resourceCulture);

        public static string FiscalYears => ResourceManager.GetString("FiscalYears", resourceCulture);

        public static string HalfYears => ResourceManager.GetString("HalfYears", resourceCulture);

        public static string HalfYearOfYear => ResourceManager.GetString("HalfYearOfYear", resourceCulture);

        public static string Months => ResourceManager.GetString("Months", resourceCulture);

        public static string MonthOfQuarter => ResourceManager.GetString("MonthOfQuarter", resourceCulture);

        public static string MonthOfYear => ResourceManager.GetString("MonthOfYear", resourceCulture);

        public static string Quarters => ResourceManager.GetString("Quarters", resourceCulture);

        public static string QuarterOfYear => ResourceManager.GetString("QuarterOfYear", resourceCulture);

        public static string WeekOfYear => ResourceManager.GetString("WeekOfYear", resourceCulture);

        public static string Weeks => ResourceManager.GetString("Weeks", resourceCulture);

        public static string Years => ResourceManager.GetString("Years", resourceCulture);

        public static string GeoCentroidX => ResourceManager.GetString("GeoCentroidX", resourceCulture);

        public static string GeoCentroidY => ResourceManager.GetString("GeoCentroidY", resourceCulture);

        public static string Address => ResourceManager.GetString("Address", resourceCulture);

        public static string AddressZip => ResourceManager.GetString("AddressZip", resourceCulture);

        public static string City => ResourceManager.GetString("City", resourceCulture);

        public static string County => ResourceManager.GetString("County", resourceCulture);

        public static string StateOrProvince => ResourceManager.GetString("StateOrProvince", resourceCulture);

        public static string Country => ResourceManager.GetString("Country", resourceCulture);

        public static string Company => ResourceManager.GetString("Company", resourceCulture);

        public static string Link => ResourceManager.GetString("Link", resourceCulture);
    }
}
