/*
 * Queries a NuGet repository for packages that match a constraint, returning either every version
 * or only the highest version per Id. The repository is read synchronously on a thread-pool task.
 * The constraint is applied first as a query and then to each package in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.NuGet.PackageManagement;
using ILogger = Serilog.ILogger;

namespace ObmeDor.NuGet
{
    [SingleInstance(As = [typeof(IPackageSearchService)])]
    public class PackageSearchService : IPackageSearchService
    {
        private readonly ILogger _logger;

        public PackageSearchService(ILogger logger)
        {
            _logger = logger;
        }

        public async Task<IReadOnlyList<IPackage>> FindLatestPackages(INuGetRepository repository, IPackageConstraint constraint, CancellationToken cancellationToken)
        {
            _logger.ForContext("Constraints", constraint).Debug("Searching latest packages in {@Feed}", repository.PackageSource);

            // The token is passed to Task.Run, which can only stop the search from starting; once
            // the enumeration is running it is not interrupted.
            return await Task.Run(() => GetLatestPackagesFromRepo(repository, constraint).ToArray(), cancellationToken).ConfigureAwait(false);
        }
        public async Task<IReadOnlyList<IPackage>> FindPackages(INuGetRepository repository, IPackageConstraint constraint, CancellationToken cancellationToken)
        {
            _logger.ForContext("Constraints", constraint.CacheKey).Debug("Searching packages in {@Feed}", repository.PackageSource);

            return await Task.Run(() => GetPackagesFromRepo(repository, constraint).ToArray(), cancellationToken).ConfigureAwait(false);
        }

        private static IEnumerable<IPackage> GetLatestPackagesFromRepo(INuGetRepository repository, IPackageConstraint constraints)
        {
            // The highest version wins for each Id; for example, versions 1.0 and 2.1 of A give
            // only A 2.1.
            return GetPackagesFromRepo(repository, constraints)
                .GroupBy(package => package.Id)
                .Select(packages => packages.OrderByDescending(package => package.Version).FirstOrDefault())
                .NotNull();
        }

        private static IEnumerable<IPackage> GetPackagesFromRepo(INuGetRepository prioritisedRepository, IPackageConstraint constraint)
        {
            // Apply narrows what the repository query returns. AsEnumerable then switches to
            // in-memory LINQ so IsSatisfiedBy can run the checks the query cannot express.
            return prioritisedRepository
                .Repository.GetPackages()
                .Constrain(constraint)
                .AsEnumerable()
                .Where(constraint.IsSatisfiedBy);
        }
    }
}
