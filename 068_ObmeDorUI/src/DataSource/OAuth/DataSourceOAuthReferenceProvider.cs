/*
 * Collects the OAuth token ids referenced by an organization's data source and published data
 * source resources. It searches resource properties by type, reads each one's
 * DataSourceResourceProperties extended properties, and flattens their OAuthTokens collections
 * into OAuthTokenId values.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource.OAuth
{
    [SingleInstance(As = new[] { typeof(IOAuthReferenceProvider) })]
    public class DataSourceOAuthReferenceProvider : IOAuthReferenceProvider
    {
        private readonly IPersistenceManager persistenceManager;

        public DataSourceOAuthReferenceProvider(IPersistenceManager persistenceManager)
        {
            this.persistenceManager = persistenceManager;
        }

        public IEnumerable<OAuthTokenId> GetReferences(Organization organization)
        {
            var dataSourceResourceFilter = new ResourceTypeFilter(new[] { typeof(DataSourceResource), typeof(PublishedDataSourceResource) });
            // SelectMany flattens the per-source collections: a source with several tokens
            // contributes each id, one with none contributes nothing, and ids shared by several
            // sources appear once per source because nothing removes duplicates.
            var tokenIds = persistenceManager.SearchAllResourceProperties(organization.Id, dataSourceResourceFilter)
                .SelectMany(p => p.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().OAuthTokens);
            return tokenIds.Select(i => new OAuthTokenId(i));
        }
    }
}
