/*
 * Wraps a compensating history state object and exposes its compensating-column and revision-date
 * settings as read-write properties that write straight through to that state, so changes are seen
 * by anything else holding the same state; the history settings are fixed at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class HistoryCompensatingSettings : IHistoryReportingSettings, IWarehouseTransformSettings
	{
		private readonly HistoryCompensatingSettingsState state;

		public HistoryCompensatingSettings(HistoryCompensatingSettingsState state, HistorySettings historySettings)
		{
			this.state = state;
			HistorySettings = historySettings;
		}

		public HistoryCompensatingColumnSettings CompensatingColumnSettings
		{
			get { return state.CompensatingColumnSettings; }
			set { state.CompensatingColumnSettings = value; }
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
