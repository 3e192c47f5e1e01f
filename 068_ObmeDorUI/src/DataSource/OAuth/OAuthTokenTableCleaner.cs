/*
 * Repeated background task that removes OAuth token rows no data source refers to. Each run reads
 * the extended properties of every data source and published data source resource in every
 * organization, and collects the token ids listed there. It passes them as the keep list to the
 * token store's DeleteUnusedTokens and logs the ids that were deleted. The store decides which of
 * the remaining rows are old enough to delete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace ObmeDor.UI.DataSource.OAuth
{
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    public class OAuthTokenTableCleaner : IRepeatedTask
    {
        private readonly IPersistenceManager persistenceManager;
        private readonly IDataSourceOAuthTokensStore oAuthTokensStore;
        private readonly ILogger logger;

        public OAuthTokenTableCleaner(IPersistenceManager persistenceManager, IDataSourceOAuthTokensStore oAuthTokensStore,
            ILogger logger)
        {
            this.persistenceManager = persistenceManager;
            this.oAuthTokensStore = oAuthTokensStore;
            this.logger = logger;
        }

        public Task Run(CancellationToken cancellationToken)
        {
            // Null entries are dropped and duplicates removed, so a token shared by several data
            // sources appears once in the keep list.
            var allValidTokenIds = (from organization in persistenceManager.AllOrganizations
                from dataSourceResourceProperty in GetAllDataSourceResourceProperties(organization)
                let dataSourceEP = dataSourceResourceProperty.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>()
                from allValidToken in dataSourceEP.OAuthTokens
                select allValidToken).NotNull().Distinct();

            // Each collected id is wrapped as an OAuthTokenId. The ToList call materializes the
            // query before the store is called.
            var result = oAuthTokensStore.DeleteUnusedTokens(allValidTokenIds.Select(t => new OAuthTokenId(t)).ToList());
            
            logger.Debug("Deleted the following unused tokens: {TokensToDelete}",
                result.Select(t => t.ToString()).Join(", "));

            return Task.CompletedTask;
        }

        private IEnumerable<ResourceProperties> GetAllDataSourceResourceProperties(Organization organization)
        {
            // get resource types that might have DS EP
            var typeFilter = new ResourceTypeFilter(new[]
            {
                typeof(DataSourceResource),
                typeof(PublishedDataSourceResource)
            });

            // search for all resource properties
            return persistenceManager.SearchAllResourceProperties(organization.Id, typeFilter);
        }

        // The scheduler runs the task every three days.
        public System.TimeSpan Interval => System.TimeSpan.FromDays(3);
    }
}
