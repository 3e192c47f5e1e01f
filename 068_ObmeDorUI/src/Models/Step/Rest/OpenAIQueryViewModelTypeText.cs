/*
 * Provides the two query type display texts. They are looked up by key through one shared, lazily
 * created ResourceManager and an optional Culture.
 */
namespace ObmeDor.UI.Models.Step.Rest
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(OpenAIQueryViewModelTypeText))], read from the embedded OpenAIQueryViewModelTypeText resources
    /// (manifest name ObmeDor.UI.Models.Step.Rest.OpenAIQueryViewModelTypeText.resources) under "EnumName_Value".
    /// </summary>
    public class OpenAIQueryViewModelTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal OpenAIQueryViewModelTypeText()
        {
        }

        /// <summary>
        /// Created on the first read, then reused by both text properties.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Rest.OpenAIQueryViewModelTypeText", typeof(OpenAIQueryViewModelTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Looked up on each read under the current Culture, or under the thread's UI culture when
        /// Culture is null. A missing key gives null.
        /// </summary>
        public static string OpenAIQueryViewModelType_Advanced => ResourceManager.GetString("OpenAIQueryViewModelType_Advanced", Culture);
        public static string OpenAIQueryViewModelType_Simple => ResourceManager.GetString("OpenAIQueryViewModelType_Simple", Culture);
    }
}
