namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Display texts of <see cref="IncrementalLoadType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.IncrementalLoadTypeText).
    /// </summary>
    public class IncrementalLoadTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal IncrementalLoadTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.IncrementalLoadTypeText", typeof(IncrementalLoadTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string AddAndUpdate => ResourceManager.GetString("AddAndUpdate", resourceCulture);

        public static string Add => ResourceManager.GetString("Add", resourceCulture);
    }
}
