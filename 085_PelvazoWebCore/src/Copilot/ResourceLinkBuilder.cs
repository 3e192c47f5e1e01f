using System.Collections.Specialized;
using System.Web;

using Autofac.AttributeExtensions;

using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Copilot;

[SingleInstance(As = [typeof(IResourceLinkBuilder)])]
public class ResourceLinkBuilder : IResourceLinkBuilder
{
    /// <summary>
    /// Returned instead of a link when no properties are found for an id; it is plain text, not
    /// markdown.
    /// </summary>
    public const string MissingResourceLink = "<missing resource, do not reference>";
    private const string TemporaryResourceQueryParameter = "TempResource";

    private readonly IInsecureResourceService insecureResourceService;
    private readonly IResourceViewIndex resourceViews;
    private readonly IResourcePathFactory pathFactory;
    private readonly IResourceUrlResolver resourceUrlResolver;
    private readonly ExternalUrl externalUrl;

    public ResourceLinkBuilder(IInsecureResourceService insecureResourceService,
        IResourceViewIndex resourceViews,
        IResourcePathFactory pathFactory,
        IResourceUrlResolver resourceUrlResolver,
        ExternalUrl externalUrl)
    {
        this.insecureResourceService = insecureResourceService;
        this.resourceViews = resourceViews;
        this.pathFactory = pathFactory;
        this.resourceUrlResolver = resourceUrlResolver;
        this.externalUrl = externalUrl;
    }

    public string ResourceLink(Guid resourceId)
    {
        ResourceProperties? properties = insecureResourceService.GetResourceProperties(resourceId);
        if (properties == null)
        {
            return MissingResourceLink;
        }

        return ResourceLink(properties);
    }

    public string ResourceLink(ResourceProperties resourceProperties)
    {
        string resourceType = resourceProperties.ResourceType;
        IResourceView view = resourceViews[resourceProperties.ResourceType];
        ContentPath iconPath = view.IconPath(resourceProperties);

        if (CoreSwitch.CopilotFullLinksInChat.Enabled)
        {
            // In this mode the target is the portal URL from the resolver, and no resource path or
            // query string is built.
            return FullResourceLink($"{resourceProperties.Name}", resourceType, iconPath, resourceUrlResolver.Portal(resourceProperties));
        }

        IResourcePath path = pathFactory.Create(resourceProperties);

        (string, string)[] queryParameters =
        [
            ("path", path.EscapedPath),
            ("type", resourceType),
            ("icon", iconPath.ToString())
        ];
        string queryString = BuildQueryString(queryParameters);

        return $"[{resourceProperties.Name}](resource://{resourceProperties.Id}{queryString})";
    }

    public string TemporaryResource(string resourceKey, ResourceProperties resourceProperties)
    {
        string resourceType = resourceProperties.ResourceType;
        IResourceView view = resourceViews[resourceProperties.ResourceType];
        ContentPath iconPath = view.IconPath(resourceProperties);

        if (CoreSwitch.CopilotFullLinksInChat.Enabled)
        {
            (string, string)[] parameters = [(TemporaryResourceQueryParameter, resourceKey)];
            string queryString = BuildQueryString(parameters);
            // The query is appended to the external URL by plain string concatenation, so the
            // target is that URL followed by ?TempResource= and the encoded key.
            return FullResourceLink($"{resourceProperties.Name}", resourceType, iconPath, externalUrl.Value + queryString);
        }

        (string, string)[] queryParameters =
        [
            ("type", resourceType),
            ("icon", iconPath.ToString())
        ];
        string queryString1 = BuildQueryString(queryParameters);

        // The key is encoded for use after the scheme, and no path parameter is added, so the key
        // alone identifies the temporary resource in this link.
        return $"[{resourceProperties.Name}](temp://{resourceKey.EncodeForUriPath()}{queryString1})";
    }

    private static string BuildQueryString((string, string)[] parameters)
    {
        // An empty parsed collection is used because its ToString URL-encodes each pair and joins
        // the pairs with &. Assigning by key keeps only the last value of a repeated key, and with
        // no pairs the result is an empty string rather than a lone ?.
        NameValueCollection queryParameters = HttpUtility.ParseQueryString(string.Empty);
        foreach ((string key, string value) in parameters)
        {
            queryParameters[key] = value;
        }

        return queryParameters.Count == 0
            ? string.Empty
            : $"?{queryParameters}";
    }

    private string FullResourceLink(string name, string resourceType, ContentPath iconPath, string url) =>
        $"[![{resourceType} icon]({ContentUrl(iconPath)}) {name}]({url})";

    private string ContentUrl(ContentPath iconPath)
    {
        string pathSection = StringExtensions.FormatWith("Content/{0}", iconPath);
        Uri relativeUrl = new(pathSection, UriKind.Relative);
        Uri baseUri = new(externalUrl.Value, UriKind.Absolute);
        // Resolution follows URI rules: a base ending in /app/ keeps app before Content, while a
        // base ending in /app without the trailing slash drops that last segment.
        return new Uri(baseUri, relativeUrl).AbsoluteUri;
    }
}
