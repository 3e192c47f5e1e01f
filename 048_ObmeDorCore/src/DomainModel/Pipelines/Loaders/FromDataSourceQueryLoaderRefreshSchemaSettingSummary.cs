/*
 * Records the data source id, summarized settings and query text that define a query loader's
 * schema.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record FromDataSourceQueryLoaderRefreshSchemaSettingSummary(
    string DataSourceId,
    IDataSourceSummarizedSettings DataSourceRefreshSettings,
    string Query);
