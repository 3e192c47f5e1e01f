/*
 * Declares an asynchronous stream of property rows built from a configured data source. When the
 * token is omitted, a default CancellationToken that is never cancelled is passed.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models;

public interface IDataSourceAdvancedSettingsSummaryBuilder
{
    IAsyncEnumerable<PropertyRowNode> BuildAdvancedSettingsSummary(
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken = new CancellationToken());
}
