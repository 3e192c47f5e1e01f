/*
 * Declares asynchronous, cancellable retrieval of the text collection provider belonging to a
 * named data source package.
 */
using System.Threading.Tasks;
using GarmeFen.Core;
using ObmeDor.UI.DataSource.DataSourceProcess;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourceTextCollectionProvider {
    Task<ITextCollectionProvider> GetTextCollectionProvider(DataSourcePackageName package, CancellationToken cancellationToken);
}
