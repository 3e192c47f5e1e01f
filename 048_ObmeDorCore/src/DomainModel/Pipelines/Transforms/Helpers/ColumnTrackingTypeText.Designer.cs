namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Display texts of <see cref="ColumnTrackingType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnTrackingTypeText).
    /// </summary>
    public class ColumnTrackingTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ColumnTrackingTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnTrackingTypeText", typeof(ColumnTrackingTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Latest => ResourceManager.GetString("Latest", resourceCulture);

        public static string Tracked => ResourceManager.GetString("Tracked", resourceCulture);
    }
}
