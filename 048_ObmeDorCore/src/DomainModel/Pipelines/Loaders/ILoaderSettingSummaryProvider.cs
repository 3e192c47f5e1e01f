using ObmeDor.SummaryModel;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// We need a way of summarizing the settings of any type of
/// loader so we can load a raw JSON payload with all of the settings.
/// </summary>
public interface ILoaderSettingSummaryProvider
{
    /// <summary>
    /// The summary is used to build a raw JSON payload of the loader's settings.
    /// </summary>
    ILoaderSettingSummary SummarizeSettings(
        IPipeline pipeline,
        CancellationToken cancellationToken);
}
