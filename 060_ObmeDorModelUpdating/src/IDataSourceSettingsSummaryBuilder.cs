// Written from its callers (the NAV, AX 6 and Sage X3 connectors' summary builders; w23, a new file in 060) and its
// implementation (068's MetadataBasedConnectionSummaryDetailsBuilder): a data source's settings of one category as
// summary rows.
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.ModelUpdating
{
    public interface IDataSourceSettingsSummaryBuilder
    {
        IAsyncEnumerable<PropertyRowNode> BuildFromCategory(string category, IConfiguredDataSource dataSource,
            CancellationToken cancellationToken = default);
    }
}
