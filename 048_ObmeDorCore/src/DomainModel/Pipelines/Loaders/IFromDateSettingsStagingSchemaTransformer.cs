/*
 * Derives the staging schema for a date settings loader.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDateSettingsStagingSchemaTransformer
{
    /// <summary>
    /// Works from loader state alone, with no initial stream schema passed in.
    /// </summary>
    IPipelineTableSchema GetStagingSchema(IFromDateSettingsLoaderState loaderState);
}
