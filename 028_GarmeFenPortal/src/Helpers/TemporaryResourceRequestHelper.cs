/*
 * Hands a resource to the design page through a short-lived, single-use link and reads it back
 * when that page is requested. The resource is parked in ITemporaryResourceStore under its id, and
 * the id travels in the TempResource query parameter.
 */
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(ITemporaryResourceRequestHelper)])]
public class TemporaryResourceRequestHelper : ITemporaryResourceRequestHelper
{
	private ITemporaryResourceStore _temporaryResourceStore;
	private IAbsoluteUrlResolver _absoluteUrlResolver;
	private IOrganizationSource _organizationSource;

	private const string TemporaryResourceQueryParameter = "TempResource";

	public TemporaryResourceRequestHelper(
		ITemporaryResourceStore temporaryResourceStore,
		IAbsoluteUrlResolver urlResolver,
		IOrganizationSource organizationSource
	)
	{
		_temporaryResourceStore = temporaryResourceStore;
		_absoluteUrlResolver = urlResolver;
		_organizationSource = organizationSource;
	}

	public string CreateUrlForResource(Resource resource)
	{
		// The entry expires five minutes after storing and is removed on first read. Storing the
		// same resource again replaces the earlier entry under its id.
		_temporaryResourceStore.StoreResource(resource.Id.ToString(), resource, TimeSpan.FromMinutes(5), singleUse: true);
		return _absoluteUrlResolver.RouteUrl("Design", new Dictionary<string, object>
		{
			{ "Organization", _organizationSource.Organization.Name.DefaultCultureValue },
			{ TemporaryResourceQueryParameter, resource.Id.ToString() }
		});
	}

	public bool IsResourceInRequest(HttpRequest request) => request.QueryString[TemporaryResourceQueryParameter] != null;

	public Resource? GetResourceFromRequest(HttpRequest request)
	{
		string? key = request.QueryString[TemporaryResourceQueryParameter];
		// Each successful read consumes the single-use entry, so a second call for the same
		// request returns null. IsResourceInRequest only checks that the parameter is present and
		// never consumes the entry.
		return _temporaryResourceStore.TryGetResource(key!, out var resource) ? resource : null;
	}
}
