namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Names of the model's system parameters, the same in every language (text class; reads the
    /// ResourceManager names ObmeDor.Core.DomainModel.ModelParameterNames_NonLocal).
    /// </summary>
    public class ModelParameterNames_NonLocal
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelParameterNames_NonLocal()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.ModelParameterNames_NonLocal", typeof(ModelParameterNames_NonLocal).Assembly);

        /// <summary>The model's reporting time zone parameter.</summary>
        public static string TimeZone => ResourceManager.GetString("TimeZone", global::System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>A data source's time zone parameter.</summary>
        public static string SourceTimeZone => ResourceManager.GetString("SourceTimeZone", global::System.Globalization.CultureInfo.InvariantCulture);
    }
}
