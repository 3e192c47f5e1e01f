using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A factory used to produce the correct ILoaderInputSchemaRefresher
/// for a particular ILoader type.
/// </summary>
public interface ILoaderSchemaRefresherFactory
{
    /// <summary>
    /// Get the ILoaderInputSchemaRefresher as a known IModel with its known IPipeline,
    /// and prepare to merge schemas only (no new columns would be added to the model).
    /// </summary>
    ILoaderInputSchemaRefresher CreateForMergeSchema(IReadOnlyModel model, IPipeline pipeline);

    /// <summary>
    /// Get the ILoaderInputSchemaRefresher as a known IModel with its known IPipeline,
    /// and prepare to refresh the schema and add new columns to the model.
    /// </summary>
    ILoaderInputSchemaRefresher CreateForRefreshInputSchema(IReadOnlyModel model, IPipeline pipeline);
}
