using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;
using IThemeManagerFactory = GarmeFen.Resources.Themes.IThemeManagerFactory;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The portal's theme manager: the themes of the current organization (built by <see cref="Factory"/>, once per
    /// request), and the page's stylesheet links: named groups of stylesheets kept per page key in the session
    /// (<see cref="StylesheetSessionHelper"/>), served by Css/Group under a URL carrying the group's CSS hash.
    /// </summary>
    public class PortalThemeManager : ThemeManager
    {
        /// <summary>The link of the portal-wide stylesheets (BI master).</summary>
        public const string GlobalStylesheetsLinkId = "GlobalStyleSheets";

        /// <summary>The link of the open resources' stylesheets (the panes' content).</summary>
        public const string ResourceStyleSheetsLinkId = "ResourceStyles";

        private static readonly object CurrentKey = typeof(PortalThemeManager);

        public PortalThemeManager(params ITheme[] themes)
            : base(themes)
        {
        }

        /// <summary>The themes of a sequence (RequestScopeFactory hands the base theme as one).</summary>
        public PortalThemeManager(IEnumerable<ITheme> themes)
            : base(themes)
        {
        }

        /// <summary>Set at start from the container.</summary>
        public static IThemeManagerFactory Factory { get; set; }

        /// <summary>The current organization's theme manager, made once per request.</summary>
        public static PortalThemeManager Current
        {
            get
            {
                var items = HttpContext.Current?.Items;
                if (items?[CurrentKey] is PortalThemeManager current)
                    return current;

                current = (PortalThemeManager)Factory.Create(Organization.CurrentSafe);
                if (items != null)
                    items[CurrentKey] = current;
                return current;
            }
        }

        /// <summary>Sets the stylesheets of the page's link <paramref name="linkId"/>.</summary>
        public static void RegisterStyleSheetLink(string linkId, string pageKey, IEnumerable<IStyleSheet> styleSheets)
        {
            StylesheetSessionHelper.RegisterStylesheetLink(HttpContext.Current, linkId, pageKey, styleSheets);
        }

        /// <summary>
        /// The CSS behind the link has changed (e.g. a theme was edited): its hash is computed afresh, so the link's
        /// URL changes and the browser loads it again. A link the page holds no group for is left alone.
        /// </summary>
        public static void StylesheetGroupCssHasChanged(string linkId, string pageKey)
        {
            if (StylesheetSessionHelper.GetStylesheetGroups(HttpContext.Current, pageKey).ContainsKey(linkId))
                StylesheetSessionHelper.ClearStylesheetGroups(HttpContext.Current, linkId, pageKey);
        }

        /// <summary>
        /// A script pointing each named link of the page (made if missing) at its group's current URL; links the page
        /// holds no group for are skipped.
        /// </summary>
        public static string GetRegisterStylesheetScript(string pageKey, IEnumerable<string> linkIds)
        {
            var groups = StylesheetSessionHelper.GetStylesheetGroups(HttpContext.Current, pageKey);
            var script = new StringBuilder();
            foreach (var linkId in linkIds.Where(groups.ContainsKey))
            {
                var url = StylesheetGroupUrlHelper.GetStylesheetGroupUrl(linkId, pageKey, groups[linkId].CssHash);
                script.Append("(function(id,url){var l=document.getElementById(id);if(!l){l=document.createElement('link');l.id=id;")
                      .Append("l.rel='stylesheet';l.type='text/css';document.getElementsByTagName('head')[0].appendChild(l);}")
                      .Append("if(l.getAttribute('href')!==url)l.setAttribute('href',url);})(")
                      .Append(HttpUtility.JavaScriptStringEncode(linkId, true)).Append(',')
                      .Append(HttpUtility.JavaScriptStringEncode(url, true)).Append(");");
            }
            return script.ToString();
        }

        /// <summary>Registers, for full and partial postbacks, the script for every stylesheet link of the page.</summary>
        public static void RegisterStylesheetScript(Page page)
        {
            var pageKey = PageKey.Current;
            var linkIds = StylesheetSessionHelper.GetStylesheetGroups(HttpContext.Current, pageKey).Keys.ToList();
            ScriptManager.RegisterStartupScript(page, typeof(PortalThemeManager), "StyleSheetLinks", GetRegisterStylesheetScript(pageKey, linkIds), true);
        }
    }
}
