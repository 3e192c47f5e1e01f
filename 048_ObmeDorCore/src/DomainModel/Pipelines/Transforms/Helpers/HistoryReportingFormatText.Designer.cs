namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Display texts of <see cref="HistoryReportingFormat"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.HistoryReportingFormatText).
    /// </summary>
    public class HistoryReportingFormatText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal HistoryReportingFormatText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.HistoryReportingFormatText", typeof(HistoryReportingFormatText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string None => ResourceManager.GetString("None", resourceCulture);

        public static string Snapshotting => ResourceManager.GetString("Snapshotting", resourceCulture);

        public static string Compensating => ResourceManager.GetString("Compensating", resourceCulture);
    }
}
