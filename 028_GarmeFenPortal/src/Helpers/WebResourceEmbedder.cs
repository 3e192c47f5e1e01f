/*
 * Turns the URL of a locally served web resource into an inline data URI.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers;

public interface IWebResourceEmbedder
{
    string? Encode(string url);
}

[SingleInstance(As = [typeof(IWebResourceEmbedder)])]
public class WebResourceEmbedder : IWebResourceEmbedder
{
    private IWebResourceUrlResolver _webResourceUrlResolver;

    public WebResourceEmbedder(IWebResourceUrlResolver webResourceUrlResolver)
    {
        _webResourceUrlResolver = webResourceUrlResolver;
    }
    
    public string? Encode(string url)
    {
        try
        {
            PelvazoWebResource resource = _webResourceUrlResolver.FromUrl(url);
            // For example, a resource with content type image/png becomes
            // "data:image/png;base64,…" followed by its encoded bytes.
            return $"data:{resource.ContentType};base64,{Convert.ToBase64String(resource.BinaryData)}";
        }
        catch // Not a local resource
        {
            return null;
        }
    }
}
