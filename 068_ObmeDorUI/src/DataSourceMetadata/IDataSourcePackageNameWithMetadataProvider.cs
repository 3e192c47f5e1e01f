/*
 * Declares an asynchronous, cancellable lookup that takes package names and returns them paired
 * with metadata as one sequence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.UI.DataSource.DataSourceProcess;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourcePackageNameWithMetadataProvider{
    Task<IEnumerable<DataSourcePackageNameWithMetadata>> GetPackagesWithMetadata(IEnumerable<DataSourcePackageName> packageNames, CancellationToken cancellationToken);
}
