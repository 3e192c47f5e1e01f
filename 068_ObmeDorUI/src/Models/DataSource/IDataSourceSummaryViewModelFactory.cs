/*
 * Asynchronously builds a DataSourceSummaryViewModel from a model resource, resource properties
 * and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.DataSource
{
    public interface IDataSourceSummaryViewModelFactory
    {
        Task<DataSourceSummaryViewModel> Create(IModelResource modelResource, ResourceProperties resourceProperties, CancellationToken cancellationToken);
    }
}
