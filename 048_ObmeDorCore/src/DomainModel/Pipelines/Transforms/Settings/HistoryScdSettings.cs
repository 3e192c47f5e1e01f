/*
 * Wraps an SCD history state so the revision-date setting reads and writes straight through to
 * that state, next to history settings fixed at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class HistoryScdSettings : IHistoryReportingSettings, IWarehouseTransformSettings
	{
		private readonly HistoryScdSettingsState state;

		public HistoryScdSettings(HistoryScdSettingsState state, HistorySettings historySettings)
		{
			this.state = state;
			HistorySettings = historySettings;
		}

		public HistoryRevisionDateColumnSettings RevisionDate
		{
			get { return state.RevisionDateColumnSettings; }
			set { state.RevisionDateColumnSettings = value; }
		}
		public HistorySettings HistorySettings
		{
			get;
		}
	}
}
