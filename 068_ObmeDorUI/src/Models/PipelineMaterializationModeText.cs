/*
 * Holds the texts for just two modes, view and table. They sit in a resource set separate from
 * MaterializationModeText's five modes, so the same words are looked up under different keys in a
 * different file.
 */
namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(PipelineMaterializationModeText))], read from the embedded PipelineMaterializationModeText resources
    /// (manifest name ObmeDor.UI.Models.PipelineMaterializationModeText.resources) under "EnumName_Value".
    /// </summary>
    public class PipelineMaterializationModeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelineMaterializationModeText()
        {
        }

        /// <summary>
        /// Created on first read and then reused; the literal base name has to match this resource
        /// file's manifest name.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.PipelineMaterializationModeText", typeof(PipelineMaterializationModeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string PipelineMaterializationMode_View => ResourceManager.GetString("PipelineMaterializationMode_View", Culture);
        public static string PipelineMaterializationMode_Table => ResourceManager.GetString("PipelineMaterializationMode_Table", Culture);
    }
}
