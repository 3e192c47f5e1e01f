/*
 * Declares configuring a history step in a pipeline: an initial configuration, plus one method
 * each for the compensating, snapshotting and Scd formats. All four share the same
 * pipeline-and-step signature.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IHistoryReportingFormatSetter
    {
        void InitialConfigure(IPipeline pipeline, IHistoryStep step);
        void ConfigureCompensating(IPipeline pipeline, IHistoryStep step);
        void ConfigureSnapshotting(IPipeline pipeline, IHistoryStep step);
        void ConfigureScd(IPipeline pipeline, IHistoryStep step);
    }
}
