/*
 * Gives typed access to the sign-in texts; each property asks one lazily created ResourceManager
 * for its key at read time. When Culture is set, it applies to every lookup; when it is null, the
 * current UI culture is used.
 */
namespace GarmeFen.Portal
{
    /// <summary>
    /// Texts of the portal's sign-in checks and pages, read from the embedded AuthenticationText resources
    /// (manifest name GarmeFen.Portal.AuthenticationText.resources).
    /// </summary>
    public class AuthenticationText
    {
        /// <summary>
        /// Filled on the first ResourceManager access and kept for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal AuthenticationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.AuthenticationText", typeof(AuthenticationText).Assembly);

        /// <summary>
        /// Static and shared, so setting it changes the language for every caller, not only the
        /// current request.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property name equals its resource key; renaming one without the other makes
        /// GetString return null.
        /// </summary>
        public static string Error_SupportTokenValidationFailed => ResourceManager.GetString("Error_SupportTokenValidationFailed", Culture);
        public static string Message_AuthenticationRequired => ResourceManager.GetString("Message_AuthenticationRequired", Culture);
        public static string MissingClaim_Details => ResourceManager.GetString("MissingClaim_Details", Culture);
        public static string MissingClaim_Heading => ResourceManager.GetString("MissingClaim_Heading", Culture);
        public static string MissingClaim_Message => ResourceManager.GetString("MissingClaim_Message", Culture);
        public static string MissingClaim_StepsToResolve => ResourceManager.GetString("MissingClaim_StepsToResolve", Culture);
        public static string TaskConfigureSecuritySettings => ResourceManager.GetString("TaskConfigureSecuritySettings", Culture);
        public static string Title_AuthenticationRequired => ResourceManager.GetString("Title_AuthenticationRequired", Culture);
    }
}
