/*
 * Merges the latest packages found locally with those found on remote sources. Both searches start
 * at once, and when a package Id appears in both, the remote entry is kept. Hot-fix queries go to
 * the remote side alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using NuGet;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.NuGet;

[SingleInstance(As = [typeof(ILatestAvailablePackages)])]
public class LatestAvailablePackages(
    ISearchesLocalPackages localPackages,
    ISearchesRemotePackages remotePackages) : ILatestAvailablePackages
{
    public async Task<IReadOnlyList<IPackage>> FindLatestPackages(IPackageConstraint constraint, CancellationToken cancellationToken)
    {
        var local = localPackages.FindLatestPackages(constraint, cancellationToken);
        // If the remote search fails, an empty list takes its place, so the results come from
        // local packages only. The local search has no such handler.
        var remote = remotePackages.FindLatestPackages(constraint, cancellationToken).Catch(_ => Array.Empty<IPackage>());

        return await (local, remote)
            .WhenAll((local, remote) => remote.Concat(local).DistinctBy(p => p.Id).ToArray())
            .ConfigureAwait(false);
    }

    public async Task<IReadOnlyList<IPackage>> FindLatestPackagesOnHotFix(IPackageConstraint constraint, CancellationToken cancellationToken)
    {
        return await remotePackages
            .FindLatestPackagesOnHotFix(constraint, cancellationToken)
            .Catch(_ => Array.Empty<IPackage>());
    }
}
