namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    /// <summary>
    /// Display texts of <see cref="PipelineIndexType"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Indexes.PipelineIndexTypeText).
    /// </summary>
    public class PipelineIndexTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PipelineIndexTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Indexes.PipelineIndexTypeText", typeof(PipelineIndexTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Default => ResourceManager.GetString("PipelineIndexType_Default", resourceCulture);

        public static string Unique => ResourceManager.GetString("PipelineIndexType_Unique", resourceCulture);

        public static string ColumnStore => ResourceManager.GetString("PipelineIndexType_ColumnStore", resourceCulture);
    }
}
