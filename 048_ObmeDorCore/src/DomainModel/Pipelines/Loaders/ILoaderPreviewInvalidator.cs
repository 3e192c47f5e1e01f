/*
 * Asynchronously invalidates a pipeline's preview.
 */
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderPreviewInvalidator
{
    /// <summary>
    /// Takes the whole pipeline and can be cancelled.
    /// </summary>
    Task InvalidatePreview(
        IPipeline pipeline,
        CancellationToken cancellationToken);
}
