namespace ObmeDor.Core.Analytics
{
    /// <summary>
    /// Display texts of <see cref="OrderBy"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.Analytics.OrderByText).
    /// </summary>
    public class OrderByText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OrderByText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Analytics.OrderByText", typeof(OrderByText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Key => ResourceManager.GetString("Key", resourceCulture);

        public static string Name => ResourceManager.GetString("Name", resourceCulture);
    }
}
