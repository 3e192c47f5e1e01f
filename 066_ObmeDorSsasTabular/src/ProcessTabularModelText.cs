/*
 * Exposes the messages of a tabular publish or refresh as static properties. Each property looks
 * up its key in the ProcessTabularModelText resource of this assembly under Culture.
 */
namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// The job messages of a tabular publish or refresh (TabularCubeProcessor), read from ProcessTabularModelText.resx.
    /// </summary>
    public class ProcessTabularModelText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Created on first use and reused after that.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Ssas.Tabular.ProcessTabularModelText", typeof(ProcessTabularModelText).Assembly);

        /// <summary>
        /// Left null, the resource manager uses the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when the key is missing from the resources.
        /// </summary>
        public static string PublishingModel => ResourceManager.GetString("PublishingModel", Culture);
        public static string RefreshingModel => ResourceManager.GetString("RefreshingModel", Culture);
        public static string RecalculatingModel => ResourceManager.GetString("RecalculatingModel", Culture);
        public static string UpdateSucceeded => ResourceManager.GetString("UpdateSucceeded", Culture);
        public static string UpdateFailed => ResourceManager.GetString("UpdateFailed", Culture);
        public static string UnsupportedBackup => ResourceManager.GetString("UnsupportedBackup", Culture);
    }
}
