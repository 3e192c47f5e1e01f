/*
 * Asynchronously fetches a text collection provider for one data source package id; the call can
 * be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources.Localization
{
    public interface ILatestDataSourceTextCollectionProvider
    {
        Task<ITextCollectionProvider> GetTextCollectionProvider(DataSourcePackageId packageId, CancellationToken cancellationToken);
    }
}
