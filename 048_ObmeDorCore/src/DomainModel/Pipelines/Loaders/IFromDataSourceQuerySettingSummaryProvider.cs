/*
 * Builds a settings summary for a query-based source loader pipeline.
 */
using ObmeDor.Core.DomainModel.Source;
using System.Threading;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceQuerySettingSummaryProvider
{
    /// <summary>
    /// Takes the whole pipeline rather than only its loader.
    /// </summary>
    FromDataSourceQueryLoaderSettingSummary SummarizeLoaderSettings(
        IPipeline<IFromDataSourceQueryLoader> pipeline,
        CancellationToken cancellationToken);
}
