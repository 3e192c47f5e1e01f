/*
 * Derives the source load settings for a loader from its source and staging schemas and the data
 * source's incremental timestamp column settings.
 */
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDerivedSourceLoadSettingsProvider
{
    DerivedSourceLoadSettings GetSettings(
        IFromDataSourceLoader loader,
        IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema,
        IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings
        );
}
