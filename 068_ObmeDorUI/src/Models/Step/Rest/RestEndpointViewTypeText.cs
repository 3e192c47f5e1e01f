/*
 * Supplies the display texts of the endpoint types. The six properties share one lazily built
 * ResourceManager and one Culture setting, and each property reads its own key again on every
 * access. No call order is needed, because the first read of any property creates the manager.
 */
namespace ObmeDor.UI.Models.Step.Rest
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(RestEndpointViewTypeText))], read from the embedded RestEndpointViewTypeText resources
    /// (manifest name ObmeDor.UI.Models.Step.Rest.RestEndpointViewTypeText.resources) under "EnumName_Value".
    /// </summary>
    public class RestEndpointViewTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RestEndpointViewTypeText()
        {
        }

        /// <summary>
        /// Built once on first access and reused for every later lookup in this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Rest.RestEndpointViewTypeText", typeof(RestEndpointViewTypeText).Assembly);

        /// <summary>
        /// When this is left null, GetString falls back to the current UI culture of the calling
        /// thread. Assigning it switches all six texts together.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The string is not cached, so a change to Culture takes effect on the next read. A key
        /// with no resource entry gives null.
        /// </summary>
        public static string RestEndpointViewType_Geocoding => ResourceManager.GetString("RestEndpointViewType_Geocoding", Culture);
        public static string RestEndpointViewType_SentimentAnalysis => ResourceManager.GetString("RestEndpointViewType_SentimentAnalysis", Culture);
        public static string RestEndpointViewType_PIIDetection => ResourceManager.GetString("RestEndpointViewType_PIIDetection", Culture);
        public static string RestEndpointViewType_EntityRecognition => ResourceManager.GetString("RestEndpointViewType_EntityRecognition", Culture);
        public static string RestEndpointViewType_OpenAI => ResourceManager.GetString("RestEndpointViewType_OpenAI", Culture);
        public static string RestEndpointViewType_Custom => ResourceManager.GetString("RestEndpointViewType_Custom", Culture);
    }
}
