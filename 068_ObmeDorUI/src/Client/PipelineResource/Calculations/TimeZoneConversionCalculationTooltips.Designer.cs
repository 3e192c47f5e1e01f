namespace ObmeDor.UI.Client.PipelineResource.Calculations
{
    /// <summary>
    /// The modeller's time zone conversion calculation tooltips, sent to the browser under their script key, read from the embedded TimeZoneConversionCalculationTooltips resources (manifest name ObmeDor.UI.Client.PipelineResource.Calculations.TimeZoneConversionCalculationTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class TimeZoneConversionCalculationTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal TimeZoneConversionCalculationTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.PipelineResource.Calculations.TimeZoneConversionCalculationTooltips", typeof(TimeZoneConversionCalculationTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
