using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata
{
    /// <summary>
    /// The financial dimensions a Business Central data source offers.
    /// </summary>
    public interface IDynamicsBcCloudDimensions
    {
        Task<IReadOnlyList<DynamicsBcCloudDimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
