/*
 * Declares an asynchronous lookup by package id whose Maybe result can be empty.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using System.Threading.Tasks;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface ILocalDataSourceMetadataProvider {
    Task<Maybe<DataSourcePackageNameWithMetadata>> GetPackageWithMetadata(DataSourcePackageId packageId, CancellationToken cancellationToken);
}
