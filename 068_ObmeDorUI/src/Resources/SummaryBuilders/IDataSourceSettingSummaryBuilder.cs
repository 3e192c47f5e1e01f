/*
 * Builds summary table rows for data source settings from a shared context, grouped as basic,
 * advanced, a named category, or a set of setting overrides.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public interface IDataSourceSettingSummaryBuilder
    {
        IEnumerable<ITableRowNode> AdvancedSettingSummary(DataSourceSummaryContext context);
        IEnumerable<ITableRowNode> BasicSettingSummary(DataSourceSummaryContext context);
        /// <summary>
        /// The category arrives as a plain string, and implementations decide how to match it.
        /// </summary>
        IEnumerable<ITableRowNode> BuildFromCategory(DataSourceSummaryContext context, string category);
        IEnumerable<ITableRowNode> FromSettingsOverrides(DataSourceSummaryContext context, IDataSourceSettingOverrides overrides);
    }
}
