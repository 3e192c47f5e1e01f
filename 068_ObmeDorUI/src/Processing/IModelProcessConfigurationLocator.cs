/*
 * Resolves a named process configuration on a model to one of three results: the configuration,
 * multiple found, or none found.
 */
using Pelvazo.Collections;
using OneOf;

namespace ObmeDor.UI.Processing;

public interface IModelProcessConfigurationLocator
{
    OneOf<Core.DomainModel.ProcessConfiguration, MultipleConfigurationsFound, NoConfigurationsFound>
        ProcessConfiguration(string processConfigurationName, Core.DomainModel.IModelState model);
}
