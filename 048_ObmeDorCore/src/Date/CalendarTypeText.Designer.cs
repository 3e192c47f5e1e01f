namespace ObmeDor.Core.Date
{
    /// <summary>
    /// Display texts of <see cref="CalendarType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Date.CalendarTypeText).
    /// </summary>
    public class CalendarTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CalendarTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Date.CalendarTypeText", typeof(CalendarTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Regular => ResourceManager.GetString("Regular", resourceCulture);

        public static string Fiscal => ResourceManager.GetString("Fiscal", resourceCulture);
    }
}
