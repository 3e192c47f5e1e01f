using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataLimits;

/// <summary>
/// Every published model of every organization: the licensed storage and processing limits count the whole
/// installation (written from its callers; no implementation was in the tree). Found as WarehouseSizeSetter finds
/// them for the machine information.
/// </summary>
[SingleInstance(As = new[] { typeof(IAllPublishedModelResourceProvider) })]
public class AllPublishedModelResourceProvider : IAllPublishedModelResourceProvider
{
    private readonly IPersistenceManager persistenceManager;
    private readonly IDatabaseConfigurationStore databaseConfigurationStore;

    public AllPublishedModelResourceProvider(IPersistenceManager persistenceManager, IDatabaseConfigurationStore databaseConfigurationStore)
    {
        this.persistenceManager = persistenceManager;
        this.databaseConfigurationStore = databaseConfigurationStore;
    }

    public IEnumerable<PublishedModelResource> Get()
    {
        // With no database configured there are no published models.
        return databaseConfigurationStore.DatabaseConfiguration == null
            ? Array.Empty<PublishedModelResource>()
            : persistenceManager.AllOrganizations.SelectMany(AllPublishedModelResourcesForOrg);
    }

    private IEnumerable<PublishedModelResource> AllPublishedModelResourcesForOrg(Organization organization)
    {
        return persistenceManager.SearchAllResources(organization.Id, PersistenceLogLevel.Debug, new CachedResourceTypeFilter<PublishedModelResource>()).OfType<PublishedModelResource>();
    }
}
