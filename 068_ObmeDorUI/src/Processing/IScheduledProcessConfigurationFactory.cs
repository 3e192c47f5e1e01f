/*
 * Builds a scheduled process configuration from scheduled process options and the model resource.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface IScheduledProcessConfigurationFactory
{
    IScheduledProcessConfiguration CreateScheduledProcessConfiguration(ScheduledProcessOptions scheduledProcessOptions, IModelResource modelResource);
}
