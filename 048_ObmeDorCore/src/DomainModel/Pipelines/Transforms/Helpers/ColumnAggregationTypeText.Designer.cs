namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Display texts of <see cref="ColumnAggregationType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnAggregationTypeText).
    /// </summary>
    public class ColumnAggregationTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ColumnAggregationTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnAggregationTypeText", typeof(ColumnAggregationTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Group => ResourceManager.GetString("Group", resourceCulture);

        public static string Sum => ResourceManager.GetString("Sum", resourceCulture);

        public static string Min => ResourceManager.GetString("Min", resourceCulture);

        public static string Max => ResourceManager.GetString("Max", resourceCulture);

        public static string First => ResourceManager.GetString("First", resourceCulture);

        public static string Count => ResourceManager.GetString("Count", resourceCulture);
    }
}
