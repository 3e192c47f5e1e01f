/*
 * Asynchronously initializes parameters for the data source package named by AppliesTo. The method
 * itself takes only a cancellation token, so each implementation is bound to its package.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    [RegisterAllImplementations]
    public interface IDataSourceParameterInitializer
    {
        DataSourcePackageId AppliesTo { get; }
        Task InitializeParameters(CancellationToken cancellationToken);
    }
}
