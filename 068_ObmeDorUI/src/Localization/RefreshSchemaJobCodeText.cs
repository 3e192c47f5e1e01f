namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(RefreshSchemaJobCodeText))], read from the embedded RefreshSchemaJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.RefreshSchemaJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class RefreshSchemaJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RefreshSchemaJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.RefreshSchemaJobCodeText", typeof(RefreshSchemaJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string RefreshSchemaJobCode_ReloadPipelineNamesAndDescriptions => ResourceManager.GetString("RefreshSchemaJobCode_ReloadPipelineNamesAndDescriptions", Culture);
    }
}
