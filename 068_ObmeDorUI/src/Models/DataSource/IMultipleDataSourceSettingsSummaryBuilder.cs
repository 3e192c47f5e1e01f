/*
 * Declares a contract that turns one configured data source into a sequence of summary nodes.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.DataSource
{
    public interface IMultipleDataSourceSettingsSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IConfiguredDataSource dataSource);
    }
}
