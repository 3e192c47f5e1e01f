/*
 * Defines the state classes for the three history reporting kinds, SCD, compensating and
 * snapshotting, and extension methods that dispatch on the runtime type of a settings object or a
 * state object. Callers pass one delegate per kind: Match returns the chosen delegate's result,
 * and Switch runs it for its side effect. Only the matching delegate is invoked. Null or any other
 * type throws ArgumentOutOfRangeException, so a new kind needs a case in every switch here.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public static class HistoryReportingSettingsExtensions
	{
		/// <summary>
		/// Type patterns never match null, so a null reportingSettings reaches the default branch
		/// and throws without calling any delegate. Example: a HistoryScdSettings instance calls
		/// only scdSettings and returns its value.
		/// </summary>
		public static T Match<T>(this IHistoryReportingSettings reportingSettings,
			[InstantHandle] Func<HistoryScdSettings, T> scdSettings,
			[InstantHandle] Func<HistoryCompensatingSettings, T> compensatingSettings,
			[InstantHandle] Func<HistorySnapshottingSettings, T> snapshottingSettings)
		{
			switch (reportingSettings)
			{
				case HistoryCompensatingSettings compensatingSettingsInstance:
					return compensatingSettings(compensatingSettingsInstance);
				case HistoryScdSettings scdSettingsInstance:
					return scdSettings(scdSettingsInstance);
				case HistorySnapshottingSettings snapshottingSettingsInstance:
					return snapshottingSettings(snapshottingSettingsInstance);
				default:
					throw new ArgumentOutOfRangeException(nameof(reportingSettings));
			}
		}

		/// <summary>
		/// Same dispatch as Match but with actions; nothing is returned, and an unrecognised type
		/// throws before any action runs.
		/// </summary>
		public static void Switch(this IHistoryReportingSettings reportingSettings,
			[InstantHandle] Action<HistoryScdSettings> scdSettings,
			[InstantHandle] Action<HistoryCompensatingSettings> compensatingSettings,
			[InstantHandle] Action<HistorySnapshottingSettings> snapshottingSettings)
		{
			switch (reportingSettings)
			{
				case HistoryCompensatingSettings compensatingSettingsInstance:
					compensatingSettings(compensatingSettingsInstance);
					break;
				case HistoryScdSettings scdSettingsInstance:
					scdSettings(scdSettingsInstance);
					break;
				case HistorySnapshottingSettings snapshottingSettingsInstance:
					snapshottingSettings(snapshottingSettingsInstance);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(reportingSettings));
			}
		}
	}

	public sealed class HistoryScdSettingsState : IHistoryReportingSettingsState
	{
		public HistoryScdSettingsState(HistoryRevisionDateColumnSettings revisionDateColumnSettings)
		{
			RevisionDateColumnSettings = revisionDateColumnSettings;
		}

		/// <summary>
		/// The default SCD state carries only a default revision-date column setting.
		/// </summary>
		public static HistoryScdSettingsState CreateDefault()
		{
			return new(HistoryRevisionDateColumnSettings.CreateDefault());
		}

		public HistoryRevisionDateColumnSettings RevisionDateColumnSettings { get; set; }
	}

	public sealed class HistoryCompensatingSettingsState : IHistoryReportingSettingsState
	{
		public HistoryCompensatingSettingsState(HistoryCompensatingColumnSettings compensatingColumnSettings, HistoryRevisionDateColumnSettings revisionDateColumnSettings)
		{
			CompensatingColumnSettings = compensatingColumnSettings;
			RevisionDateColumnSettings = revisionDateColumnSettings;
		}

		/// <summary>
		/// Builds a compensating state from the default compensating-column and default
		/// revision-date settings.
		/// </summary>
		public static HistoryCompensatingSettingsState CreateDefault()
		{
			return new(HistoryCompensatingColumnSettings.CreateDefault(),
				HistoryRevisionDateColumnSettings.CreateDefault());
		}

		public HistoryCompensatingColumnSettings CompensatingColumnSettings { get; set; }
		public HistoryRevisionDateColumnSettings RevisionDateColumnSettings { get; set; }
	}

	public sealed class HistorySnapshottingSettingsState : IHistoryReportingSettingsState
	{
		/// <summary>
		/// Holds only the snapshot-date column setting, which the caller must supply.
		/// </summary>
		public HistorySnapshottingSettingsState(HistorySnapshotDateColumnSettingsState snapshotDateColumnSettings)
		{
			SnapshotDateColumnSettings = snapshotDateColumnSettings;
		}

		public HistorySnapshotDateColumnSettingsState SnapshotDateColumnSettings { get; set; }
	}

	public static class HistoryReportingSettingsStateExtensions
	{
		/// <summary>
		/// Dispatches on the state's runtime type the same way Match does for settings objects, so
		/// raw state can be handled with the same three-way pattern; null or other types throw.
		/// </summary>
		public static T Match<T> (this IHistoryReportingSettingsState settingsState, [InstantHandle] Func<HistoryScdSettingsState, T> historyScdSettings, [InstantHandle] Func<HistoryCompensatingSettingsState, T> historyCompensatingSettings, [InstantHandle] Func<HistorySnapshottingSettingsState, T> historySnapshottingSettingsState)
		{
			switch (settingsState)
			{
				case HistoryCompensatingSettingsState compensatingSettingsStateInstance:
					return historyCompensatingSettings(compensatingSettingsStateInstance);
				case HistoryScdSettingsState scdSettingsStateInstance:
					return historyScdSettings(scdSettingsStateInstance);
				case HistorySnapshottingSettingsState snapshottingSettingsStateInstance:
					return historySnapshottingSettingsState(snapshottingSettingsStateInstance);
				default:
					throw new ArgumentOutOfRangeException(nameof(settingsState));
			}
		}
	}
}
