namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Display texts of <see cref="ProcessDataLoadType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.ProcessDataLoadTypeText).
    /// </summary>
    public class ProcessDataLoadTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ProcessDataLoadTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.ProcessDataLoadTypeText", typeof(ProcessDataLoadTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Default => ResourceManager.GetString("Default", resourceCulture);

        public static string Quick => ResourceManager.GetString("Quick", resourceCulture);

        public static string FullRefresh => ResourceManager.GetString("FullRefresh", resourceCulture);
    }
}
