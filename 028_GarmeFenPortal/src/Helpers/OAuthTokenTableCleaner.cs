/*
 * A repeated task that runs every three days and prunes stored OAuth tokens that no organization
 * still references. Run asks each reference provider for the token ids tied to each organization,
 * merges and de-duplicates them, and passes that set to the caching repository. The repository
 * deletes the remaining tokens and returns the ids it removed.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = [typeof(IRepeatedTask)])]
    public class OAuthTokenTableCleaner : IRepeatedTask
    {
        private readonly IPersistenceManager _persistenceManager;
        private readonly System.Collections.Generic.IEnumerable<IOAuthReferenceProvider> _tokenReferenceProviders;
        private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
        private readonly ILogger _logger;

        public OAuthTokenTableCleaner(
            IPersistenceManager persistenceManager,
            System.Collections.Generic.IEnumerable<IOAuthReferenceProvider> tokenReferenceProviders,
            ICachingOAuthTokensRepository oAuthTokensRepository,
            ILogger logger)
        {
            _persistenceManager = persistenceManager;
            _tokenReferenceProviders = tokenReferenceProviders;
            _oAuthTokensRepository = oAuthTokensRepository;
            _logger = logger;
        }

        public Task Run(CancellationToken cancellationToken)
        {
            // ToList queries every provider before any deletion starts, so the repository gets one
            // complete set. Distinct stops a token shared by several organizations from appearing
            // twice.
            var referencedTokenIds = _persistenceManager.AllOrganizations
                .SelectMany(o => _tokenReferenceProviders.SelectMany(p => p.GetReferences(o)))
                .Distinct()
                .ToList();

            var deletedTokenIds = _oAuthTokensRepository.DeleteUnusedTokens(referencedTokenIds);
            // The deleted ids are logged as one comma-separated string under the TokensToDelete
            // property.
            _logger.Debug("Deleted the following unused tokens: {TokensToDelete}", deletedTokenIds.Select(t=>t.ToString()).Join(", "));

            return Task.CompletedTask;
        }

        public System.TimeSpan Interval => System.TimeSpan.FromDays(3);
    }
}
