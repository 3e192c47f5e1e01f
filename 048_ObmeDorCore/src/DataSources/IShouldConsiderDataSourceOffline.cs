/*
 * Asynchronously answers, for one configured data source, whether it should be treated as offline.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    public interface IShouldConsiderDataSourceOffline
    {
        Task<bool> ConsiderOffline(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }

}
