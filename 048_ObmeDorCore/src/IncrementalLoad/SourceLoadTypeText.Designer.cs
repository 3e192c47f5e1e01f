namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Display texts of <see cref="SourceLoadType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.SourceLoadTypeText).
    /// </summary>
    public class SourceLoadTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal SourceLoadTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.SourceLoadTypeText", typeof(SourceLoadTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Auto => ResourceManager.GetString("Auto", resourceCulture);

        public static string Incremental => ResourceManager.GetString("Incremental", resourceCulture);

        public static string FullRefresh => ResourceManager.GetString("FullRefresh", resourceCulture);

        public static string Partitioned => ResourceManager.GetString("Partitioned", resourceCulture);

        public static string OneTime => ResourceManager.GetString("OneTime", resourceCulture);
    }
}
