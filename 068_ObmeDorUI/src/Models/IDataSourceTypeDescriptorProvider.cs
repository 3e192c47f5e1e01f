/*
 * Async lookups of data source type descriptors and of available data source view models, each
 * taking a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models
{
    public interface IDataSourceTypeDescriptorProvider
    {
        Task<IEnumerable<DataSourceTypeDescriptor>> GetDataSourceTypeDescriptors(CancellationToken cancellationToken);
        Task<IEnumerable<DataSourceTypeDescriptor>> GetDataSourceTypeDescriptorsWithDefaultArchitecture(CancellationToken cancellationToken);
        /// <summary>
        /// Returns view models rather than descriptors.
        /// </summary>
        Task<IEnumerable<AvailableDataSourceViewModel>> GetAvailableDataSources(CancellationToken cancellationToken);
    }
}
