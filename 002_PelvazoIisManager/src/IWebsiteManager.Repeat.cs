/*
 * Lists and reads websites as SiteModel values and starts, stops or deletes them. It stops
 * application pools, starts or deletes single applications named by ApplicationIdentifier, and
 * creates or modifies whole websites.
 */
using System.Collections.Generic;
using Pelvazo.IisManager.Models;

namespace Pelvazo.IisManager
{
    public interface IWebsiteManager
    {
        IEnumerable<SiteModel> GetWebsites();
        SiteModel GetWebsite(string websiteName);
        void StopWebsite(string websiteName);
        void StopApplicationPool(string applicationPoolName);
        void StartWebsite(string websiteName);
        void StartApplication(ApplicationIdentifier applicationIdentifier);
        void DeleteWebsite(string websiteName);
        void DeleteApplication(ApplicationIdentifier applicationIdentifier);
        void CreateWebsite(WebsiteSettings websiteSettings);
        /// <summary>
        /// The site to change is found by its current name and current port number, while
        /// newSettings holds the values to apply.
        /// </summary>
        void ModifyWebsite(string existingWebsiteName, int existingPortNumber, WebsiteSettings newSettings);
    }
}
