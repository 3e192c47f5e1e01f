/*
 * Builds a sequence of summary nodes describing a data source's state.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.DataSource
{
    public interface IDataSourcePropertiesSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IDataSourceState dataSource);
    }
}
