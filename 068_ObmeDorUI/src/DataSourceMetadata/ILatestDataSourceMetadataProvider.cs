/*
 * Declares metadata access by package id in synchronous and asynchronous forms, plus an
 * asynchronous listing of packages with their metadata.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface ILatestDataSourceMetadataProvider {
    /// <summary>
    /// The synchronous form still takes a cancellation token, like both asynchronous members.
    /// </summary>
    IDataSourceMetadataModel GetMetadata(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken);

    Task<IDataSourceMetadataModel> GetMetadataAsync(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken);

    Task<IEnumerable<DataSourcePackageNameWithMetadata>> GetPackagesWithMetadataAsync(CancellationToken cancellationToken);
}
