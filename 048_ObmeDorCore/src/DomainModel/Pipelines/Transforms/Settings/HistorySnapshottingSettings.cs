/*
 * Pairs the stored snapshotting state with history settings for a transform that reports history
 * snapshots.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using HistorySnapshotDateColumnSettingsState =
	ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class HistorySnapshottingSettings : IHistoryReportingSettings, IWarehouseTransformSettings
	{
		public HistorySnapshottingSettings(HistorySnapshottingSettingsState snapshottingSettings,
			HistorySettings historySettings)
		{
			SnapshottingSettings = snapshottingSettings;
			HistorySettings = historySettings;
		}

		public HistorySnapshottingSettingsState SnapshottingSettings { get; }
		public HistorySettings HistorySettings { get; }

		/// <summary>
		/// Read through SnapshottingSettings on each access, so it always matches the state passed
		/// to the constructor.
		/// </summary>
		public Transforms.History.HistorySnapshotDateColumnSettingsState
			SnapshotDateColumnSettings => SnapshottingSettings.SnapshotDateColumnSettings;
	}
}
