/*
 * Declares asynchronous, cancellable retrieval of the metadata model for a named data source
 * package.
 */
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourceMetadataProvider {
    Task<IDataSourceMetadataModel> GetMetadata(DataSourcePackageName package, CancellationToken cancellationToken);
}
