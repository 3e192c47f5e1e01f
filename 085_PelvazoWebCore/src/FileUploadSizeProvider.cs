/*
 * Works out the largest upload size in bytes as the smaller of two configured limits: the ASP.NET
 * httpRuntime maxRequestLength, which is given in kilobytes, and the IIS requestFiltering
 * maxAllowedContentLength, which is given in bytes. Each limit is read by a Maybe-returning helper
 * that catches every exception. A missing or unreadable setting therefore falls back to a built-in
 * default instead of failing the call.
 */
using Microsoft.Web.Administration;
using System;
using System.Configuration;
using System.Linq;
using System.Web.Configuration;
using Pelvazo.Collections;
using ConfigurationElement = Microsoft.Web.Administration.ConfigurationElement;
using ConfigurationSection = Microsoft.Web.Administration.ConfigurationSection;
using WebConfigurationManager = Microsoft.Web.Administration.WebConfigurationManager;

namespace Pelvazo.Web.Core
{
    public class FileUploadSizeProvider : IFileUploadSizeProvider
    {
        private const int KbToBytes = 1024;

        /// <summary>
        /// Fallback for maxRequestLength, already in bytes, so it is not multiplied by KbToBytes.
        /// </summary>
        private const int MaxRequestLength = 4194304;

        private const int DefaultMaxAllowedContentLength = 30000000;

        public int MaximumBytes()
        {
            // For example, maxRequestLength 4096 gives 4096 × 1024 = 4194304 bytes, IIS at
            // 30000000 bytes, so 4194304 is returned.
            return Math.Min(GetMaxRequestLength(), GetMaxContentLength());
        }

        private static int GetMaxRequestLength()
        {
            Maybe<HttpRuntimeSection> runtimeSection = TryGetHttpRuntimeSection();
            return runtimeSection
                .Select(h => h.MaxRequestLength * KbToBytes)
                .Or(MaxRequestLength);
        }

        private static int GetMaxContentLength()
        {
            return TryGetMaxAllowedContentLength().Or(DefaultMaxAllowedContentLength);
        }

        private static Maybe<int> TryGetMaxAllowedContentLength()
        {
            try
            {
                ConfigurationSection configurationSection = WebConfigurationManager.GetSection("system.webServer/security/requestFiltering");
                ConfigurationElement childElement = configurationSection.GetChildElement("requestLimits");
                object contentLengthAttribute = childElement.GetAttributeValue("maxAllowedContentLength");
                // A non-numeric or out-of-range attribute makes Convert throw, which is caught
                // below and gives None.
                return Convert.ToInt32(contentLengthAttribute);
            }
            catch
            {
                return Maybe.None<int>();
            }
        }

        private static Maybe<HttpRuntimeSection> TryGetHttpRuntimeSection()
        {
            try
            {
                object httpRuntime = ConfigurationManager.GetSection("system.web/httpRuntime");
                return httpRuntime as HttpRuntimeSection;
            }
            catch
            {
                return Maybe.None<HttpRuntimeSection>();
            }
        }
    }
}
