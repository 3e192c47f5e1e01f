/*
 * Lists the model servers a user can see in an organization. Each visible resource record becomes
 * an identifier holding its id, its display name and a name qualified by its folder.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers
{
    [SingleInstance( As = new[] {typeof( IModelServerProvider )} )]
    public class ModelServersProvider : IModelServerProvider
    {
        private readonly ISecureResourceService _resourceService;

        public ModelServersProvider( ISecureResourceService resourceService )
        {
            _resourceService = resourceService;
        }

        public IEnumerable<ModelServerIdentifier> AvailableModelServers( OrganizationId organization, User user )
        {
            // The filter matches resource types derived from ModellerResource<IModelServer>. The
            // projection is lazy, so identifiers are built only when the caller enumerates them.
            // For a server named Prod in folder Sales, FullName becomes "Prod (Sales)".
            return _resourceService.SearchAllVisibleResourceProperties(
                    organization,
                    user,
                    new DerivedResourceTypesFilter( typeof(ModellerResource<IModelServer>) )
                )
                .Select( rr => new ModelServerIdentifier
                {
                    Id = rr.Id,
                    Name = rr.Name.DefaultCultureValue,
                    FullName = $"{rr.Name.DefaultCultureValue} ({rr.FolderPath})"
                } );
        }
    }
}
