/*
 * Case-insensitive lookups over a ServerManager's sites and application pools, comparing names
 * after ToUpperInvariant on both sides.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;

namespace Pelvazo.IisManager
{
    public static class ServerManagerExtensions
    {
        public static Site Site(this ServerManager serverManager, string websiteName)
        {
            // Returns null when no site matches; SingleOrDefault throws if two names match once
            // upper-cased.
            return serverManager.Sites.SingleOrDefault(s => s.Name.ToUpperInvariant() == websiteName.ToUpperInvariant());
        }

        public static ApplicationPool ApplicationPool(this ServerManager serverManager, string applicationPoolName)
        {
            return serverManager.ApplicationPools.SingleOrDefault(p => p.Name.ToUpperInvariant() == applicationPoolName.ToUpperInvariant());
        }

        /// <summary>
        /// Lists every application across all sites whose pool name matches case-insensitively, as
        /// site name and application path pairs. The result is empty when no application uses the
        /// pool. The outer Where only skips sites with no match, since the inner Where filters
        /// again.
        /// </summary>
        public static IReadOnlyList<ApplicationIdentifier> GetApplicationPoolUsages(this ServerManager serverManager, string applicationPoolName)
        {
            return
                serverManager.Sites
                    .Where(s => s.Applications.Any(a => a.ApplicationPoolName.ToUpperInvariant() == applicationPoolName.ToUpperInvariant()))
                    .SelectMany(site => site.Applications
                        .Where(a => a.ApplicationPoolName.ToUpperInvariant() == applicationPoolName.ToUpperInvariant())
                        .Select(a => new ApplicationIdentifier(site.Name, a.Path))
                    ).ToList();
        }
    }
}
