namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
    /// <summary>
    /// Texts of the Reporting Services report view, read from the embedded ReportingServicesText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports.ReportingServicesText.resources).
    /// </summary>
    public class ReportingServicesText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ReportingServicesText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports.ReportingServicesText", typeof(ReportingServicesText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_EnterAddress => ResourceManager.GetString("Label_EnterAddress", Culture);
        public static string Label_Loading => ResourceManager.GetString("Label_Loading", Culture);
    }
}
