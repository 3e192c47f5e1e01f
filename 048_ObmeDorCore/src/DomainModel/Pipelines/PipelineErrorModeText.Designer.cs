namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Display texts of <see cref="PipelineErrorMode"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.PipelineErrorModeText).
    /// </summary>
    public class PipelineErrorModeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PipelineErrorModeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.PipelineErrorModeText", typeof(PipelineErrorModeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Fail => ResourceManager.GetString("Fail", resourceCulture);

        public static string Continue => ResourceManager.GetString("Continue", resourceCulture);
    }
}
