namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Default names of the columns the updaters add (text class; reads the ResourceManager names
    /// ObmeDor.Core.DomainModel.Pipelines.Updaters.ColumnDefaultsText, shipped as ColumnDefaultsText.resx), as UpdaterExceptionText.
    /// </summary>
    public class ColumnDefaultsText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ColumnDefaultsText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Updaters.ColumnDefaultsText", typeof(ColumnDefaultsText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string TruncatedDate_DefaultName => ResourceManager.GetString("TruncatedDate_DefaultName", Culture);
    }
}
