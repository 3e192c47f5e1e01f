/*
 * Collects the OAuth token ids referenced by an organization's model server resources. Each
 * resource's MicrosoftModelServerResourceProperties holds at most one token, so one resource
 * yields at most one OAuthTokenId.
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
    public class ModelServerOAuthReferenceProvider : IOAuthReferenceProvider
    {
        private readonly IPersistenceManager persistenceManager;

        public ModelServerOAuthReferenceProvider(IPersistenceManager persistenceManager)
        {
            this.persistenceManager = persistenceManager;
        }

        public IEnumerable<OAuthTokenId> GetReferences(Organization organization)
        {
            var resourceFilter = new ResourceTypeFilter(new[] { typeof(MicrosoftModelServerResource) });
            // NotNull comes before the conversion so that resources without a token are filtered
            // out before an OAuthTokenId is built.
            var tokenIds = persistenceManager.SearchAllResourceProperties(organization.Id, resourceFilter)
                .Select(p => p.ExtendedProperties.OfTypeOrDefault<MicrosoftModelServerResourceProperties>().OAuthToken)
                .NotNull();
            return tokenIds.Select(i => new OAuthTokenId(i));
        }
    }
}
