/*
 * Declares an asynchronous stream of summary nodes built from a configured data source. When the
 * token is omitted, a default CancellationToken that is never cancelled is passed.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceConnectionSummaryDetailsBuilder
{
    IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary(
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken = new CancellationToken());
}
