/*
 * Asynchronously creates a data source resource from a data source package id; cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper  {
    public interface IDataSourceResourceBuilder {
        Task<DataSourceResource> CreateDataSourceResource(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken);
    }
}
