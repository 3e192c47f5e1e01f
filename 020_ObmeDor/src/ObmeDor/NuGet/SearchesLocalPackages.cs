/*
 * Searches the local packages folder for the latest packages that match a constraint, passing the
 * folder to the caching search service as a repository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.NuGet;

[SingleInstance(As = [typeof(ISearchesLocalPackages)])]
public class SearchesLocalPackages(PackagesPath packagesPath, ICachingPackageSearchService packageSearchService) : ISearchesLocalPackages
{
    /// <summary>
    /// A new repository object is built from the packages path on every access.
    /// </summary>
    NuGetRepository LocalRepository => NuGetRepository.For(new Uri((string)packagesPath));

    public Task<IReadOnlyList<IPackage>> FindLatestPackages(IPackageConstraint constraints, CancellationToken cancellationToken)
    {
        return packageSearchService.FindLatestPackages(LocalRepository, constraints, cancellationToken);
    }
}
