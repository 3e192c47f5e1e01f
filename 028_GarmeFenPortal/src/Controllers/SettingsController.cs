/*
 * Feeds the settings area client. GetItems merges the items of every registered page provider into
 * one sequence ordered by the items' own comparison. GetRedirectUrls returns two fixed entries
 * that send the ApplicationLog and Database pages to admin routes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class SettingsController : Controller
    {
        private readonly IEnumerable<ISettingsPageProvider> _pageProviders;
        private readonly IUrlResolver _urlResolver;

        public SettingsController(IEnumerable<ISettingsPageProvider> pageProviders, IUrlResolver urlResolver)
        {
            _pageProviders = pageProviders;
            _urlResolver = urlResolver;
        }

        public JsonNetResult<IOrderedEnumerable<SettingsItem>> GetItems()
        {
            // SettingsItem's default ordering decides the order, and the query is deferred, so
            // providers are read when the result is enumerated for serialization.
            return JsonNetResult.CreateForTypeScript(_pageProviders.SelectMany(p => p.Items()).OrderBy(i => i));
        }

        public JsonNetResult<SettingsRedirect[]> GetRedirectUrls()
        {
            return JsonNetResult.CreateForTypeScript(new[]
            {
                new SettingsRedirect("ApplicationLog", _urlResolver.RouteUrl("Admin", new Dictionary<string, object>{{"path", "Log"}}), true),
                new SettingsRedirect("Database", _urlResolver.RouteUrl("Admin", new Dictionary<string, object> {{ "path", "Database" }}))
            });
        }
    }

    [UsedInTypeScript]
    public class SettingsRedirect
    {
        public SettingsRedirect(string pageId, string redirectUrl, bool opensInNewTab = false)
        {
            PageId = pageId;
            RedirectUrl = redirectUrl;
            OpensInNewTab = opensInNewTab;
        }

        public string PageId { get; set; }
        
        public string RedirectUrl { get; set; }
        
        public bool OpensInNewTab { get; set; }
    }
}
