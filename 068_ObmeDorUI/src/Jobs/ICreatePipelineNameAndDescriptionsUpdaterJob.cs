/*
 * Job interface that also exposes a PipelineNameAndDescriptionsUpdater instance through a
 * read-only property.
 */
#nullable enable
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs;

public interface ICreatePipelineNameAndDescriptionsUpdaterJob : IJob
{
    PipelineNameAndDescriptionsUpdater NameAndDescriptionsUpdater { get; }
}
