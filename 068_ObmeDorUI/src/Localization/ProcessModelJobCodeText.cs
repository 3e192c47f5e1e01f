/*
 * Gives display texts for three model-processing steps on reporting calculations: removing user
 * calculations, system calculations and user calculations. Each text is fetched from the embedded
 * resources on every read in the static Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the model-processing job steps, read from the embedded ProcessModelJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.ProcessModelJobCodeText.resources).
    /// </summary>
    public class ProcessModelJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ProcessModelJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ProcessModelJobCodeText", typeof(ProcessModelJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// A key missing from the resources makes the property return null, so callers get no text
        /// rather than an exception.
        /// </summary>
        public static string ProcessModelJobCode_RemoveUserReportingCalculations => ResourceManager.GetString("ProcessModelJobCode_RemoveUserReportingCalculations", Culture);
        public static string ProcessModelJobCode_SystemReportingCalculations => ResourceManager.GetString("ProcessModelJobCode_SystemReportingCalculations", Culture);
        public static string ProcessModelJobCode_UserReportingCalculations => ResourceManager.GetString("ProcessModelJobCode_UserReportingCalculations", Culture);
    }
}
