/*
 * Central names for IIS configuration paths and attributes, with helpers that build location paths
 * and authentication section paths, so callers share one spelling of each string.
 */
using Pelvazo.IisManager.Models;
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public static class IisSchema
    {
        /// <summary>
        /// Joins website and application into a location path: ("Shop", "api") gives "Shop/api",
        /// while a null or empty application name gives just "Shop", which addresses the site
        /// itself.
        /// </summary>
        public static string CreateLocationPath(string websiteName, string applicationName)
        {
            return applicationName.IsNullOrEmpty() ? websiteName : websiteName + "/" + applicationName;
        }

        /// <summary>
        /// The root virtual application of every site, whose path is "/".
        /// </summary>
        public static readonly VirtualApplicationPath RootApplicationPath = new VirtualApplicationPath("/");

        public static class Authentication
        {
            /// <summary>
            /// Pass one of the AuthenticationTypes names; for example, Windows gives
            /// system.webServer/security/authentication/windowsAuthentication.
            /// </summary>
            public static string AuthenticationSection(string sectionName)
            {
                return $"system.webServer/security/authentication/{sectionName}";
            }

            public static class AuthenticationTypes
            {
                public const string Anonymous = "anonymousAuthentication";
                public const string Windows = "windowsAuthentication";
            }
        }

        public static class Application
        {
            public static class Attributes
            {
                public const string PreloadEnabled = "preloadEnabled";
            }
        }

        public static class ApplicationPool
        {
            public static class Attributes
            {
                public const string StartMode = "startMode";
            }
        }

        /// <summary>
        /// Generic attribute name shared by several sections;
        /// ConfigurationSectionExtensions.SetEnabled writes it.
        /// </summary>
        public static class Attributes
        {
            public const string Enabled = "enabled";
        }

        public static class WebSocket
        {
            public const string WebSocketSection = "system.webServer/webSocket";

            public static class Attributes
            {
                public const string PingInterval = "pingInterval";
            }
        }
    }
}
