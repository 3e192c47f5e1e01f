/*
 * Declares asynchronous, cancellable lookups of the newest data source package names, taken from
 * the primary feeds or as hotfixes.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IAvailableDataSourcePackages
{
    Task<Maybe<DataSourcePackageName>> GetLatestFromPrimaryFeeds(DataSourcePackageId packageId, CancellationToken cancellationToken);
    /// <summary>
    /// Takes no package id and returns a sequence of names instead of a single Maybe.
    /// </summary>
    Task<IEnumerable<DataSourcePackageName>> GetLatestFromPrimaryFeeds(CancellationToken cancellationToken);
    Task<Maybe<DataSourcePackageName>> GetLatestHotfix(DataSourcePackageId packageId, CancellationToken cancellationToken);
}
