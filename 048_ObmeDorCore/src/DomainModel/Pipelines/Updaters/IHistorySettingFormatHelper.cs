/*
 * Internal helper contract that pairs configure and clean-up methods for the Scd, compensating and
 * snapshotting history formats. The configure methods take only the pipeline and the step. Each
 * clean-up method also takes that format's own settings type, so the caller must hold the matching
 * settings object.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    internal interface IHistorySettingFormatHelper
    {
        void ConfigureScd(IPipeline pipeline, IHistoryStep step);
        void ConfigureCompensating(IPipeline pipeline, IHistoryStep step);
        void ConfigureSnapshotting(IPipeline pipeline, IHistoryStep step);
        void CleanUpScd(IPipeline pipeline, IHistoryStep step, HistoryScdSettings settings);
        void CleanUpCompensating(IPipeline pipeline, IHistoryStep step, HistoryCompensatingSettings settings);
        void CleanUpSnapshotting(IPipeline pipeline, IHistoryStep step, HistorySnapshottingSettings settings);
    }
}
