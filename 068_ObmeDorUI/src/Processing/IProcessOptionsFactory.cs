/*
 * Derives process options from a model process work item.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Processing;

public interface IProcessOptionsFactory
{
    ProcessOptions CreateFrom(ModelProcessWorkItem workItem);
}
