namespace GarmeFen.Resources.Diagnosis
{
    /// <summary>
    /// Texts of the resource diagnoses, read from the embedded ResourceDiagnosisText resources
    /// (manifest name GarmeFen.Resources.Diagnosis.ResourceDiagnosisText.resources).
    /// </summary>
    public class ResourceDiagnosisText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceDiagnosisText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Resources.Diagnosis.ResourceDiagnosisText", typeof(ResourceDiagnosisText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_MissingResourceReference => ResourceManager.GetString("Error_MissingResourceReference", Culture);
    }
}
