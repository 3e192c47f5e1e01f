/*
 * Creates a model process configuration from model process options alone.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Processing;

public interface IPublishRolesProcessConfigurationFactory
{
    ModelProcessConfiguration Create(ModelProcessOptions modelProcessOptions);
}
