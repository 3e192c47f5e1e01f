/*
 * Combines ad hoc process options with model process options into one model process configuration.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Processing;

public interface IAdHocProcessConfigurationFactory
{
    ModelProcessConfiguration CreateAdHocProcessConfiguration(AdHocProcessOptionsViewModel adHocProcessOptionsViewModel, ModelProcessOptions modelProcessOptions);
}
