/*
 * Removes every installed version of a package except the highest, either for one Id or for all
 * Ids found in the local packages folder. Both public entry points read the folder as a NuGet
 * repository and group what they find by Id. Each group's removals run concurrently, and the
 * method finishes only when all of them have been awaited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.NuGet.PackageManagement;
using NuGet;
using ILogger = Serilog.ILogger;
using IPackageManager = ObmeDor.NuGet.PackageManagement.IPackageManager;

namespace ObmeDor.NuGet;

[SingleInstance(As = [typeof(IPackageCleaner)])]
public class PackageCleaner : IPackageCleaner
{
    private readonly IPackageSearchService _packageSearchService;
    private readonly IPackageManager _packageManager;
    private readonly PackagesPath _packagesPath;
    private readonly ILogger _logger;

    public PackageCleaner(IPackageSearchService packageSearchService, IPackageManager packageManager, PackagesPath packagesPath, ILogger logger)
    {
        _packageSearchService = packageSearchService;
        _packageManager = packageManager;
        _packagesPath = packagesPath;
        _logger = logger;
    }

    public async Task UninstallOldVersionsOfPackage(string packageId, CancellationToken cancellationToken)
    {
        await UninstallOldPackages(await GetPackages(PackageConstraint.IsPackage(packageId), cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    public async Task UninstallOldVersionsForAllPackages(CancellationToken cancellationToken)
    {
        await UninstallOldPackages(await GetPackages(PackageConstraint.AnyPackage, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    private async Task<IReadOnlyList<IPackage>> GetPackages(IPackageConstraint constraint, CancellationToken cancellationToken)
    {
        // The packages path is parsed as a Uri, so it must be an absolute path or URI.
        // FindPackages returns every matching version, not only the newest.
        return await _packageSearchService.FindPackages(NuGetRepository.For(new System.Uri(_packagesPath.Value)), constraint, cancellationToken).ConfigureAwait(false);
    }

    private async Task UninstallOldPackages(IReadOnlyList<IPackage> packages, CancellationToken cancellationToken)
    {
        await Task.WhenAll(packages
                .GroupBy(package => package.Id)
                .Select(groupedPackages => UninstallOldPackages(groupedPackages, cancellationToken)))
            .ConfigureAwait(false);
    }

    private Task UninstallOldPackages(IGrouping<string, IPackage> packages, CancellationToken cancellationToken)
    {
        var packagesToRemove = FilterNewestPackage(packages);

        // A group with only one distinct version has nothing to remove, so no log line is written
        // and a completed task is returned.
        if (packagesToRemove.Count > 0)
        {
            _logger.Debug("Uninstalling {Count} old packages for {Package}", packagesToRemove.Count, packages.Key);
            return Task.WhenAll(
                packagesToRemove.Select(async package => { await _packageManager.UninstallPackage(_packagesPath, package, cancellationToken); }));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Keeps the highest version and returns the rest, newest first. For example, versions 1.0,
    /// 2.0, 1.5 and a second 1.5 give 1.5 and 1.0, with the duplicate 1.5 listed once.
    /// </summary>
    private static IReadOnlyList<IPackage> FilterNewestPackage(IEnumerable<IPackage> packages) {
        return packages.DistinctBy(package => package.Version)
            .OrderByDescending(package => package.Version)
            .Skip(1)
            .ToList();
    }
}
