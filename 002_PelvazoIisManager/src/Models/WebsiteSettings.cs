/*
 * Carries the settings for creating a website, and can copy them with the application pool's
 * sensitive information cleaned.
 */
using System.Collections.Generic;

namespace Pelvazo.IisManager.Models
{
    public class WebsiteSettings
    {
        public string Name;
        public VirtualApplicationPath ApplicationPath;
        public int Port;
        public string PhysicalPath;
        public bool PreloadEnabled;
        public IEnumerable<AuthenticationType> AuthenticationTypes;
        public ApplicationPoolSettings ApplicationPool;

        /// <summary>
        /// The copy shares the same path and AuthenticationTypes references, and only
        /// ApplicationPool is replaced by its own cleaned copy. If ApplicationPool is null, this
        /// throws.
        /// </summary>
        public WebsiteSettings CleanSensitiveInfo()
        {
            return new WebsiteSettings()
            {
                Name = Name,
                ApplicationPath = ApplicationPath,
                Port = Port,
                PhysicalPath = PhysicalPath,
                PreloadEnabled = PreloadEnabled,
                AuthenticationTypes = AuthenticationTypes,
                ApplicationPool = ApplicationPool.CleanSensitiveInfo()
            };
        }
    }
}
