namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    /// <summary>
    /// Display texts of <see cref="AggregationTemplate"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.AggregationTemplateText).
    /// </summary>
    public class AggregationTemplateText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AggregationTemplateText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.AggregationTemplateText", typeof(AggregationTemplateText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Default => ResourceManager.GetString("Default", resourceCulture);

        public static string IgnoreDuplicates => ResourceManager.GetString("IgnoreDuplicates", resourceCulture);

        public static string SummarizeDuplicates => ResourceManager.GetString("SummarizeDuplicates", resourceCulture);
    }
}
