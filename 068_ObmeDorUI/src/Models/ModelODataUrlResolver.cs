/*
 * Builds a warehouse model's OData endpoint URL. A resource path is derived from the model's
 * properties, and the current organization's default-culture name, "Warehouse", the escaped path
 * and "odata" are appended to the external base URL.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Models
{
    public class ModelODataUrlResolver : IModelODataUrlResolver
    {
        private readonly ApplicationVirtualPath _appVirtualPath;
        private IResourcePathFactory _resourcePathFactory;
        private ExternalUrl _externalUrl;
        private IOrganizationSource _organizationSource;
        public ModelODataUrlResolver( IResourcePathFactory resourcePathFactory, ExternalUrl externalUrl, ApplicationVirtualPath appVirtualPath, IOrganizationSource organizationSource )
        {
            _resourcePathFactory = resourcePathFactory;
            _externalUrl = externalUrl;
            _organizationSource = organizationSource;
            _appVirtualPath = appVirtualPath;
        }

        public string Resolve( ModelResource model )
        {
            IResourcePath resourcePath = _resourcePathFactory.Create( model.Properties );
            // Segments are added in this order, so for organization Org and escaped path P the
            // result is the external URL followed by Org, Warehouse, P, odata.
            return _externalUrl.Value.AddPathToUrl( _organizationSource.Organization.Name.DefaultCultureValue, "Warehouse", resourcePath.EscapedPath, "odata" );
        }
    }
}
