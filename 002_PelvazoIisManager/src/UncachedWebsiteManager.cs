/*
 * Runs each IWebsiteManager operation against a freshly created ServerManager. It builds one,
 * passes it to the factory to get a WebsiteManager, makes a single call and disposes the
 * WebsiteManager when the call ends, even on exception. No ServerManager is kept between calls, so
 * every operation starts from a new read of IIS configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;

namespace Pelvazo.IisManager
{
    public class UncachedWebsiteManager : IWebsiteManager
    {
        /// <summary>
        /// Builds a WebsiteManager around the given ServerManager. IisManagerModule registers
        /// WebsiteManager as itself, which lets Autofac supply this delegate.
        /// </summary>
        private readonly Func<ServerManager, WebsiteManager> _createWebsiteManager;

        public UncachedWebsiteManager(Func<ServerManager, WebsiteManager> createWebsiteManager)
        {
            _createWebsiteManager = createWebsiteManager;
        }

        public IEnumerable<SiteModel> GetWebsites()
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                // ToList runs the query while the manager is still alive. Returning the sequence
                // unmaterialized would enumerate it after the using block had disposed the
                // manager.
                return websiteManager.GetWebsites().ToList();
            }
        }

        public SiteModel GetWebsite(string websiteName)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                // The SiteModel outlives the disposed manager, so it has to be complete when
                // returned.
                return websiteManager.GetWebsite(websiteName);
            }
        }

        public void StopWebsite(string websiteName)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                // Mutating calls share no in-memory state with earlier calls; each sees only what
                // its own new ServerManager reads.
                websiteManager.StopWebsite(websiteName);
            }
        }

        public void StopApplicationPool(string applicationPoolName)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.StopApplicationPool(applicationPoolName);
            }
        }

        public void StartWebsite(string websiteName)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.StartWebsite(websiteName);
            }
        }

        public void StartApplication(ApplicationIdentifier applicationIdentifier)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.StartApplication(applicationIdentifier);
            }
        }

        public void DeleteWebsite(string websiteName)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.DeleteWebsite(websiteName);
            }
        }

        public void DeleteApplication(ApplicationIdentifier applicationIdentifier)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.DeleteApplication(applicationIdentifier);
            }
        }

        public void CreateWebsite(WebsiteSettings websiteSettings)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.CreateWebsite(websiteSettings);
            }
        }

        public void ModifyWebsite(string existingWebsiteName, int existingPortNumber, WebsiteSettings newSettings)
        {
            using (WebsiteManager websiteManager = _createWebsiteManager(new ServerManager()))
            {
                websiteManager.ModifyWebsite(existingWebsiteName, existingPortNumber, newSettings);
            }
        }
    }
}
