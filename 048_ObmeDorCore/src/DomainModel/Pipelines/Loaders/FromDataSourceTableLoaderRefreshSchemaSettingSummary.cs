/*
 * An immutable snapshot of the data source id, the effective settings, and the primary table's
 * schema and name. Being a class rather than a record, it has no value equality, so its comparer
 * does the comparison.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceTableLoaderRefreshSchemaSettingSummary(string dataSourceId,
    IDataSourceSummarizedSettings dataSourceRefreshSettings,
    string schema,
    string table)
{
    public string DataSourceId { get; } = dataSourceId;
    public IDataSourceSummarizedSettings DataSourceRefreshSettings { get; } = dataSourceRefreshSettings;
    public string Schema { get; } = schema;
    public string Table { get; } = table;
}
