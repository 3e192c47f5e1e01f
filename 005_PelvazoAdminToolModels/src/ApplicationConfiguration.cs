namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// Settings of the admin tool's installation.
    /// </summary>
    public class ApplicationConfiguration
    {
        /// <summary>
        /// The folder the portal website is deployed from; an application with another physical
        /// path is not this deployment.
        /// </summary>
        public string WebsitePhysicalPath { get; set; }
    }
}
