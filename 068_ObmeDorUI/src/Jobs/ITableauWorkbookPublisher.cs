/*
 * Publishes workbook XML together with the datasources it uses, and returns a publish result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using ObmeDor.Tableau;

namespace ObmeDor.UI.Jobs
{
    public interface ITableauWorkbookPublisher
    {
        Task<TableauWorkbookPublishResult> Publish(
            LocalizableString name,
            string workbookXml,
            IReadOnlyList<ITableauDatasource> tableauDatasources,
            CancellationToken cancellationToken);
    }
}
