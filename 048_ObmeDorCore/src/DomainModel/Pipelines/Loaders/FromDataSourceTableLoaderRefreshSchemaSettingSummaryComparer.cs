/*
 * Decides whether two table loader schema summaries match. Two nulls are equal and a single null
 * is unequal. Otherwise the id, schema and table must be equal as strings, and the effective
 * settings must satisfy the injected collection comparer.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceTableLoaderRefreshSchemaSettingSummaryComparer
{
    private readonly IDataSourceSettingCollectionValueComparer _dataSourceSettingCollectionValueComparer;

    public FromDataSourceTableLoaderRefreshSchemaSettingSummaryComparer(
        IDataSourceSettingCollectionValueComparer dataSourceSettingCollectionValueComparer)
    {
        _dataSourceSettingCollectionValueComparer = dataSourceSettingCollectionValueComparer;
    }

    public bool SummariesEqual(
        FromDataSourceTableLoaderRefreshSchemaSettingSummary summary1,
        FromDataSourceTableLoaderRefreshSchemaSettingSummary summary2)
    {
        if (summary1 == null && summary2 == null)
        {
            return true;
        }

        if (summary1 == null || summary2 == null)
        {
            return false;
        }

        // Each string comparison is ordinal and treats null as equal to null. Two summaries taken
        // with no primary table therefore match on schema and table, but one with a table never
        // matches one without. The settings comparer runs only after all three strings match.
        return summary1.DataSourceId == summary2.DataSourceId &&
               summary1.Schema == summary2.Schema &&
               summary1.Table == summary2.Table &&
               _dataSourceSettingCollectionValueComparer.AreEqual(
                   summary1.DataSourceRefreshSettings,
                   summary2.DataSourceRefreshSettings);
    }
}
