/*
 * Holds the favicon URL, splash markup and asset hashes for the home page view. Every property
 * except LinkId defaults to empty, so unset values render as nothing instead of null.
 */
using System.Web;

namespace GarmeFen.Portal.Models
{
    public class HomeViewModel
    {
        public string FavIconUrl { get; set; } = string.Empty;

        public IHtmlString SplashScript { get; set; } = new HtmlString(string.Empty);
        public IHtmlString SplashCss { get; set; } = new HtmlString(string.Empty);
        public IHtmlString SplashHtml { get; set; } = new HtmlString(string.Empty);
        
        public string AllCssHash { get; set; } = string.Empty;
        public string ClientObjectsScriptsHash { get; set; } = string.Empty;

        public string LinkId { get; set; }
    }
}
