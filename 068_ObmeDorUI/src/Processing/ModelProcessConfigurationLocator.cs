/*
 * Finds a process configuration on a model by name, ignoring case. The result is a three-way
 * union: the single match, or an empty marker type for zero or several matches.
 */
using OneOf;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Processing;

public class ModelProcessConfigurationLocator : IModelProcessConfigurationLocator
{
    public OneOf<ProcessConfiguration, MultipleConfigurationsFound, NoConfigurationsFound> ProcessConfiguration(
        string processConfigurationName, IModelState model)
    {
        // The comparison ignores case, so "Nightly" and "nightly" both match a request for
        // "NIGHTLY". That request then yields MultipleConfigurationsFound.
        var matchingConfigurations =
            model.ProcessConfigurations.Where(c =>
                    string.Equals(c.Name, processConfigurationName, StringComparison.OrdinalIgnoreCase))
                .ToArray();

        OneOf<ProcessConfiguration, MultipleConfigurationsFound, NoConfigurationsFound> target = matchingConfigurations
            .Length switch
        {
            0 => new NoConfigurationsFound(),
            1 => matchingConfigurations.Single(),
            _ => new MultipleConfigurationsFound()
        };

        return target;
    }
}

/// <summary>
/// Data-free marker returned when more than one configuration shares the requested name.
/// </summary>
public class MultipleConfigurationsFound
{
}

/// <summary>
/// Data-free marker returned when no configuration has the requested name.
/// </summary>
public class NoConfigurationsFound
{
}
