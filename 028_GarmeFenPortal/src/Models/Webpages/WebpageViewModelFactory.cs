/*
 * Turns a webpage resource's URL into an HTML fragment that embeds the page in an iframe. The
 * result is an empty string when the URL is blank or uses a script scheme.
 */
using GarmeFen.Resources;
using Pelvazo.Text;
using System;
using System.Net;

namespace GarmeFen.Portal.Models.Webpages;

public class WebpageViewModelFactory
    : IWebpageViewModelFactory
{
    private readonly Webpage
        _resource;

    public WebpageViewModelFactory(
        Webpage resource)
    {
        _resource = resource;
    }

    public WebpageViewModel Create()
    {
        // The URL is trimmed and then HTML-encoded, so quotes and angle brackets become entities
        // inside the src attribute. A blank or whitespace-only URL produces empty HTML.
        var html =
            _resource.Url.IsNotEmptyOrWhiteSpace() && !IsScriptUrl(_resource.Url)
                ? "<div class=\"webpage-container\"><iframe scrolling=\"no\"" +
                  " src=\"" + WebUtility.HtmlEncode(_resource.Url.Trim()) + "\"></iframe></div>"
                : string.Empty;

        return
            new WebpageViewModel
            {
                Html = html
            };
    }

    /// <summary>
    /// Only absolute URIs are checked. "  JavaScript:void(0) " is trimmed, parses with scheme
    /// javascript, and returns true. A relative "page.html" fails TryCreate and returns false, so
    /// it is still embedded.
    /// </summary>
    private static bool IsScriptUrl(
        string url)
    {
        return
            Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri) &&
            (string.Equals(uri.Scheme, "javascript", StringComparison.OrdinalIgnoreCase) ||
             string.Equals(uri.Scheme, "vbscript", StringComparison.OrdinalIgnoreCase));
    }
}
