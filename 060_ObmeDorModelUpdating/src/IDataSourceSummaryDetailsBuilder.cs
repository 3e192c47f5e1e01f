/*
 * Declares a contract for streaming summary nodes, extra details and connection info, for a
 * configured data source, scoped to a set of data source package ids.
 */
using System.Collections.Generic;
using System.Threading;

using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.ModelUpdating
{
    [RegisterAllImplementations]
    public interface IDataSourceSummaryDetailsBuilder
    {
        public IEnumerable<DataSourcePackageId> AppliesTo { get; }

        /// <summary>
        /// Nodes are yielded asynchronously; the token defaults to none, so cancellation is
        /// optional.
        /// </summary>
        IAsyncEnumerable<ISummaryNode> BuildExtraSummary(IConfiguredDataSource resource,
            CancellationToken cancellationToken = default);

        IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary(IConfiguredDataSource resource,
            CancellationToken cancellationToken = default);
    }
}
