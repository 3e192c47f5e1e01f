/*
 * Common surface for IIS site administration. WebsiteManager implements it directly.
 * UncachedWebsiteManager and RetryingWebsiteManager implement it as wrappers, adding per-call
 * ServerManager creation or retries around another implementation.
 */
using System.Collections.Generic;
using Microsoft.Web.Administration;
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

        void ModifyWebsite(string existingWebsiteName, int existingPortNumber, WebsiteSettings newSettings);
    }
}
