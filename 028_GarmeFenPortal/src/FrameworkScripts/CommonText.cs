/*
 * Exposes the portal's shared error and label strings as static properties. Each property is read
 * through one lazily created ResourceManager, using Culture, or the thread's CurrentUICulture when
 * Culture is null.
 */
namespace GarmeFen.Portal.FrameworkScripts
{
    /// <summary>
    /// Texts shared by the portal's pages and scripts, read from the embedded CommonText resources
    /// (manifest name GarmeFen.Portal.FrameworkScripts.CommonText.resources).
    /// </summary>
    public class CommonText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CommonText()
        {
        }

        /// <summary>
        /// The manager is built on first use and reused afterwards. The base name must match the
        /// embedded manifest name without .resources, or lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.FrameworkScripts.CommonText", typeof(CommonText).Assembly);

        /// <summary>
        /// This property is static, so setting it switches the language for every later read in the
        /// process. Any key missing from the resources returns null.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_DefaultMessage => ResourceManager.GetString("Error_DefaultMessage", Culture);
        public static string Error_Error => ResourceManager.GetString("Error_Error", Culture);
        public static string Error_SessionTimeout => ResourceManager.GetString("Error_SessionTimeout", Culture);
        public static string Label_Auto => ResourceManager.GetString("Label_Auto", Culture);
        public static string Label_Error => ResourceManager.GetString("Label_Error", Culture);
        public static string Label_None => ResourceManager.GetString("Label_None", Culture);
        public static string Label_SessionError => ResourceManager.GetString("Label_SessionError", Culture);
    }
}
