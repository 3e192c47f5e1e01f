/*
 * Finds the latest packages on the main feed and on the hot-fix feed. Each search runs inside a
 * circuit breaker keyed by that feed's original source string, so failures on one feed do not
 * block the other. Main-feed searches go through the caching search service, so a repeated
 * constraint can be answered from the shared cache. Hot-fix searches call the search service
 * directly every time. Errors from either search are logged as a warning with the feed's source
 * string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using Serilog;
using ILogger = Serilog.ILogger;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using ObmeDor.NuGet;
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(ISearchesRemotePackages) })]
    public class SearchesRemotePackages : ISearchesRemotePackages
    {
        private readonly INuGetFeeds _nuGetFeeds;
        private readonly IPackageSearchService _packageSearchService;
        private readonly IKeyedCircuitBreaker _keyedCircuitBreaker;
        private readonly ICachingPackageSearchService _cachingPackageSearchService;
        private readonly ILogger _logger;

        public SearchesRemotePackages(
            INuGetFeeds nuGetFeeds, 
            IPackageSearchService packageSearchService, 
            IKeyedCircuitBreaker keyedCircuitBreaker,
            ICachingPackageSearchService cachingPackageSearchService,
            ILogger logger)
        {
            _nuGetFeeds = nuGetFeeds;
            _packageSearchService = packageSearchService;
            _keyedCircuitBreaker = keyedCircuitBreaker;
            _cachingPackageSearchService = cachingPackageSearchService;
            _logger = logger;
        }

        // Polly passes ct to the lambda, taken from the cancellationToken given here. The
        // repository is read from the feeds each time a call is made.
        public Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackages(ObmeDor.NuGet.IPackageConstraint constraint,
            CancellationToken cancellationToken) =>
            _keyedCircuitBreaker.ExecuteAsync(CreateKey(_nuGetFeeds.Repository),
                ct => _cachingPackageSearchService.FindLatestPackages(_nuGetFeeds.Repository, constraint, ct)
                    .DoOnError(e =>
                        _logger.Warning(e, "Failed to retrieve latest packages on {@Feeds}",
                            _nuGetFeeds.Repository.PackageSource.OriginalString)),
                cancellationToken);

        // This bypasses the cache, so each call reaches the hot-fix feed and its failures feed
        // that feed's breaker.
        public Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackagesOnHotFix(ObmeDor.NuGet.IPackageConstraint constraints,
            CancellationToken cancellationToken) =>
            _keyedCircuitBreaker.ExecuteAsync(CreateKey(_nuGetFeeds.HotFixRepository),
                ct => _packageSearchService
                    .FindLatestPackages(_nuGetFeeds.HotFixRepository, constraints, ct)
                    .DoOnError(e => _logger.Warning(e, "Failed to retrieve latest packages on {@Feeds}",
                        _nuGetFeeds.HotFixRepository.PackageSource.OriginalString)),
                cancellationToken);

        // Two repositories with the same OriginalString share one breaker and one failure count.
        private static string CreateKey(INuGetRepository repository) => repository.PackageSource.OriginalString;
    }
}
