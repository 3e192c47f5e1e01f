/*
 * Publishes a set of model resources, logging through the given logger.
 */
using Serilog;

namespace ObmeDor.UI.Resources;

public interface IModelResourcesPublisher
{
    void Publish(Processing.ModelResources modelResources, ILogger logger);
}
