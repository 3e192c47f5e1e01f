/*
 * Builds a pipeline-access checker for one published model, with cancellation.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.OData.Security;

public interface IODataPipelineAccessFactory
{
    IODataPipelineAccess Create(PublishedModelResource publishedModelResource, CancellationToken cancellationToken);
}
