using System.Diagnostics.CodeAnalysis;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData;

/// <summary>
/// This class resolves OData models from OrgNames and OData Paths
/// </summary>
[SingleInstance]
internal class ODataModelResolver
{
    private readonly IInsecureResourceService _insecureResourceService;
    private readonly IOrganizations _organizations;
    private readonly IResourcePathFactory _resourcePathFactory;
    private readonly Processing.IFindPublishedModelResource _findPublishedModelResource;

    public ODataModelResolver(IInsecureResourceService insecureResourceService, IOrganizations organizations, IResourcePathFactory resourcePathFactory,
        Processing.IFindPublishedModelResource findPublishedModelResource)
    {
        _insecureResourceService = insecureResourceService;
        _organizations = organizations;
        _resourcePathFactory = resourcePathFactory;
        _findPublishedModelResource = findPublishedModelResource;
    }

    /// <summary>
    /// Returns none when no model's path prefix matches. The first matching model wins, so with
    /// overlapping prefixes the search order decides which model is used.
    /// </summary>
    public Maybe<ResolvedModel> FindModel(string organizationName, string oDataPath)
    {
        Organization org = _organizations.GetOrganization(organizationName) ?? throw new OrganizationNotFoundException(); //Let 404 handling catch this

        // The insecure service searches every model in the organisation without the caller's read
        // permission; access is checked afterwards through GetResourceForRead.
        var resources = _insecureResourceService.SearchAllResourceProperties(org.TypedId!, new CachedResourceTypeFilter<ModelResource>()).ToList();
        // The trailing slash lets a bare model path such as "Sales/odata" match the prefix
        // "Sales/odata/" and stops "Sales/odata2" from matching it.
        oDataPath = VirtualPathUtility.AppendTrailingSlash(oDataPath);

        //Find a model whose path prefix is in the OData path
        var properties = resources.Select(m => (Path: _resourcePathFactory.Create(m).EscapedPath + "/" + ODataModelPathBuilder.ODataSuffix + "/", ResourceModel: m))
            .FirstOrNone(m => oDataPath.StartsWith(m.Path));

        // A resource that is not a ModelResource, or not readable, gives none, so the whole result
        // becomes none.
        Maybe<ModelResource?> modelResource = properties.SelectMaybe(m => _insecureResourceService.GetResourceForRead(m.ResourceModel.Id).Maybe(r => r as ModelResource));
        Maybe<PublishedModelResource?> publishedResource = properties.SelectMaybe(m => _findPublishedModelResource.GetPublishedModelResource(m.ResourceModel));

        // The remaining path drops the matched prefix and the added slash. For example
        // "Sales/odata/Orders/" becomes "Orders", and a bare model path becomes "".
        return Maybe.WhenAll(properties, modelResource, publishedResource,
            (properties, model, publishModel) => new ResolvedModel(properties.ResourceModel, model!, publishModel!, VirtualPathUtility.RemoveTrailingSlash(oDataPath.Substring(properties.Path.Length))));
    }
}

/// <summary>
/// A record class representing a resolved model for OData, containing the model resource properties, model resource, published model resource,
/// and the remaining path after the OData path has been matched.
/// </summary>
internal record ResolvedModel(ResourceProperties ModelProperties, ModelResource Model, PublishedModelResource PublishedModel, string RemainingPath);
