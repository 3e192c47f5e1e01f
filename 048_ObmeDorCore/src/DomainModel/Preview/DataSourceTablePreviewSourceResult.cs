/*
 * Carries what is known about one staging table being previewed: which table to read, how many
 * rows it has, whether its data is already a sample, and its schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview;

public record DataSourceTablePreviewSourceResult(
    ITableId PreviewTable,
    PreviewSettings Settings,
    long? RowCount,
    bool AssumeSampled,
    IPipelineTableSchema StagingSchema);
