/*
 * Builds the additional-sources summary section for a configured data source: a category holding
 * one table whose rows are its code and its additional sources, left out altogether when neither
 * row applies.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.DataSource
{
    public class MultipleDataSourceSettingsSummaryBuilder : IMultipleDataSourceSettingsSummaryBuilder
    {
        public IEnumerable<ISummaryNode> Build(IConfiguredDataSource dataSource)
        {
            // Materialised so the emptiness check and the table share one enumeration of the row
            // iterator.
            var settings  = MultipleDataSourceSettings(dataSource).ToList();
            if (settings.Any())
            {
                yield return new CategoryNode(DataSourceText.Header_AdditionalSources,
                                              new TableNode(settings));
            }
        }

        private static IEnumerable<PropertyRowNode> MultipleDataSourceSettings(IConfiguredDataSource dataSource)
        {
            if (dataSource.Code.Value.IsNotEmpty())
            {
                yield return new PropertyRowNode(DataSourceText.Code, new StringNode(dataSource.Code));
            }

            // Sources are listed by name in ascending order; for example, sources named B then A
            // show as A, B.
            if (dataSource.AdditionalDataSources.Any())
            {
                yield return new PropertyRowNode(DataSourceText.AdditionalDataSources,
                                                 new ListNode(dataSource.AdditionalDataSources.Select(d => new DomainObjectNameNode(d.Id, d.Name)).OrderBy(d => d.Name)));
            }
        }
    }
}
