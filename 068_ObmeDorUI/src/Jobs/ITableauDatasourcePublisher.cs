/*
 * Publishes a Tableau datasource under a localizable name. The operation is asynchronous and can
 * be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using ObmeDor.Tableau;

namespace ObmeDor.UI.Jobs
{
    public interface ITableauDatasourcePublisher
    {
        Task Publish(
            LocalizableString name,
            ITableauDatasource datasource, 
            CancellationToken cancellationToken);
    }
}
