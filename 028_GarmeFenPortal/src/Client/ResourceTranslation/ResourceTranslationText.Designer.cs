namespace GarmeFen.Portal.Client.ResourceTranslation
{
    /// <summary>
    /// Texts of resource translation (the folder ribbon's item, its pane, the translation service's errors), read from
    /// the embedded ResourceTranslationText resources (manifest name
    /// GarmeFen.Portal.Client.ResourceTranslation.ResourceTranslationText.resources).
    /// </summary>
    public class ResourceTranslationText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceTranslationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.ResourceTranslation.ResourceTranslationText", typeof(ResourceTranslationText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_TranslationServiceKeyNotSet => ResourceManager.GetString("Error_TranslationServiceKeyNotSet", Culture);
        public static string Error_TranslationServiceQuotaExceeded => ResourceManager.GetString("Error_TranslationServiceQuotaExceeded", Culture);
        public static string Error_TranslationServiceToken => ResourceManager.GetString("Error_TranslationServiceToken", Culture);
        public static string Label_ResourceTranslation => ResourceManager.GetString("Label_ResourceTranslation", Culture);
        public static string Tooltip_ResourceTranslation => ResourceManager.GetString("Tooltip_ResourceTranslation", Culture);
    }
}
