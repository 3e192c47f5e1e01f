using System;

namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// Tells whether a website is the default website that IIS sets up on installation.
    /// </summary>
    public interface IDefaultWebsiteDetector
    {
        bool IsDefaultIisWebsite(string websiteName);
    }

    /// <summary>
    /// Recognises the default website by the name IIS gives it, ignoring case.
    /// </summary>
    public class DefaultWebsiteDetector : IDefaultWebsiteDetector
    {
        public const string DefaultIisWebsiteName = "Default Web Site";

        public bool IsDefaultIisWebsite(string websiteName)
        {
            return string.Equals(websiteName, DefaultIisWebsiteName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
