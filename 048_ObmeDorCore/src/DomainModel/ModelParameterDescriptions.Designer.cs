namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Descriptions of the model's system parameters (text class; reads the ResourceManager names
    /// ObmeDor.Core.DomainModel.ModelParameterDescriptions), beside their names in
    /// ModelParameterNames_NonLocal.
    /// </summary>
    public class ModelParameterDescriptions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelParameterDescriptions()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.ModelParameterDescriptions", typeof(ModelParameterDescriptions).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>The time zone parameter's description (the model's and a data source's).</summary>
        public static string TimeZone => ResourceManager.GetString("TimeZone", Culture);
    }
}
