/*
 * Decides whether two query loader schema summaries match. Two nulls count as equal and a single
 * null as unequal. Otherwise the data source id and query must be equal as strings, and the
 * settings are judged by the injected collection comparer.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceQueryLoaderRefreshSchemaSettingSummaryComparer
{
    private readonly IDataSourceSettingCollectionValueComparer _dataSourceSettingCollectionValueComparer;

    public FromDataSourceQueryLoaderRefreshSchemaSettingSummaryComparer(
        IDataSourceSettingCollectionValueComparer dataSourceSettingCollectionValueComparer)
    {
        _dataSourceSettingCollectionValueComparer = dataSourceSettingCollectionValueComparer;
    }

    public bool SummariesEqual(
        FromDataSourceQueryLoaderRefreshSchemaSettingSummary summary1,
        FromDataSourceQueryLoaderRefreshSchemaSettingSummary summary2)
    {
        if (summary1 == null && summary2 == null)
        {
            return true;
        }

        if (summary1 == null || summary2 == null)
        {
            return false;
        }

        // The string == is ordinal and case-sensitive, so queries differing only in letter case or
        // whitespace do not match. The settings comparer is consulted only after the id and query
        // already match.
        return summary1.DataSourceId == summary2.DataSourceId &&
               summary1.Query == summary2.Query &&
               _dataSourceSettingCollectionValueComparer.AreEqual(
                   summary1.DataSourceRefreshSettings, summary2.DataSourceRefreshSettings);
    }
}
