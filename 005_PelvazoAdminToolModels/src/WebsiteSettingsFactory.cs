using System;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;

namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// Builds the settings of a portal deployment. The portal is kept warm: its pool runs always,
    /// without idle shut-down or periodic recycling, and the application is preloaded. Anonymous
    /// and Windows authentication sections are both written.
    /// </summary>
    public class WebsiteSettingsFactory
    {
        public WebsiteSettings Create(string websiteName, VirtualApplicationPath applicationPath, int port,
            string applicationPoolName, ProcessModelIdentityType identityType, string userName, string password,
            string physicalPath)
        {
            return new WebsiteSettings
            {
                Name = websiteName,
                ApplicationPath = applicationPath,
                Port = port,
                PhysicalPath = physicalPath,
                PreloadEnabled = true,
                AuthenticationTypes = new[] { AuthenticationType.Anonymous, AuthenticationType.Windows },
                ApplicationPool = new ApplicationPoolSettings
                {
                    Name = applicationPoolName,
                    IdentityType = identityType,
                    UserName = userName,
                    Password = password,
                    StartMode = AppPoolStartMode.AlwaysRunning,
                    LoadUserProfile = true,
                    Allow32BitApplications = false,
                    RecycleInterval = TimeSpan.Zero,
                    IdleTimeout = TimeSpan.Zero
                }
            };
        }
    }
}
