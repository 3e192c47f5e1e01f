using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Provides an interface to a <see cref="IFromDataSourceLoader"/>'s incremental load settings derived from the primary data source.
/// </summary>
public interface IDerivedIncrementalLoadSettingsProvider
{
    /// <summary>
    /// Derives a loader's incremental settings from its source and staging schemas together with
    /// the data source's timestamp column settings.
    /// </summary>
    IIncrementalLoadSettings GetSettings(IFromDataSourceLoader loader, IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema, IncrementalLoadTimestampColumnSettings dataSourceIncrementalSettings);
}
