/*
 * Hydrated snapshotting settings, pairing the snapshot date column settings with HistorySettings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedHistorySnapshottingSettings
    {
        IHistorySnapshotDateColumnSettings SnapshotDateColumnSettings { get; }
        HistorySettings HistorySettings { get; }
    }
}
