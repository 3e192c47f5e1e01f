/*
 * Declares asynchronous, cancellable metadata retrieval for a named package. It has the same
 * signature as IDataSourceMetadataProvider, so only the interface type tells them apart.
 */
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IUncachedDataSourceMetadataProvider {
    Task<IDataSourceMetadataModel> GetMetadata(DataSourcePackageName package, CancellationToken cancellationToken);
}
