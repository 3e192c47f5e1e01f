/*
 * Routes latest-package searches through a shared cache, so the wrapped search service runs only
 * when the cache has no entry for the repository and constraint pair. The cache key combines the
 * repository's package source with the constraint's own cache key.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.NuGet;
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(ICachingPackageSearchService) })]
    public class CachingPackageSearchService : ICachingPackageSearchService
    {
        private readonly IPackageSearchService _packageSearchService;
        private readonly FolderPackagesRepositoryCache _cache;

        public CachingPackageSearchService(IPackageSearchService packageSearchService, FolderPackagesRepositoryCache cache)
        {
            _packageSearchService = packageSearchService;
            _cache = cache;
        }

        public Task<IReadOnlyList<global::NuGet.IPackage>> FindLatestPackages(INuGetRepository repository, IPackageConstraint constraint, CancellationToken cancellationToken)
        {
            // The factory lambda captures this caller's repository, constraint and cancellation
            // token, and the cache calls it only when the key is absent.
            return _cache.GetOrAdd(
                CreateCacheKey(repository, constraint),
                () => _packageSearchService.FindLatestPackages(repository, constraint, cancellationToken));
        }
        
        // For a source S and a constraint whose CacheKey is C, this gives
        // "packageSources:S;initialConstraints:C;". Equal pairs share one entry.
        private static string CreateCacheKey(INuGetRepository repository, IPackageConstraint constraint)
            => $"packageSources:{repository.PackageSource};" +
                $"initialConstraints:{constraint.CacheKey};";
    }
}
