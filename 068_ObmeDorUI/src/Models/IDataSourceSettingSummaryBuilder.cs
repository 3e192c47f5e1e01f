/*
 * Declares a contract that builds one summary node from a setting's metadata together with a
 * configured data source.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models
{
    public interface IDataSourceSettingSummaryBuilder
    {
        ISummaryNode Build(IDataSourceSettingMetadata settingMetadata, IConfiguredDataSource dataSource);
    }
}
