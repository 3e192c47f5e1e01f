/*
 * Wraps a HistoryStepState and exposes its history settings, table id and reporting settings,
 * writing every change straight back into that state object. Reporting settings are rebuilt on
 * each read by matching the stored state to one of three wrapper types, each given the current
 * history settings, so two reads never return the same instance.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class HistoryStep : Step, IHistoryStep
{
	private readonly HistoryStepState state;


	public HistoryStep(HistoryStepState state,
					   ICommonStepImplementation commonStepImplementation)
		: base(commonStepImplementation)
	{
		this.state = state;
	}


	public HistorySettings HistorySettings => state.HistorySettings;


	public HistoryTableId HistoryTableId
	{
		get => state.HistoryTableId;
		set => state.HistoryTableId = value;
	}

	public IHistoryReportingSettings ReportingSettings =>
		state.ReportingSettings.Match<IHistoryReportingSettings>(
			settings => new HistoryScdSettings(settings, HistorySettings),
			settings => new HistoryCompensatingSettings(settings, HistorySettings),
			settings => new HistorySnapshottingSettings(settings, HistorySettings)
			);

	public void SetReportingSettings(IHistoryReportingSettingsState reportingSettings)
	{
		state.ReportingSettings = reportingSettings;
	}


	public void UpdateColumnTrackingType(ColumnId id, ColumnTrackingType type)
	{
		// HistorySettings is init-only on the state, so tracking types change by mutating the
		// settings entry for the column in place.
		state.HistorySettings.GetSettings(id).ColumnTrackingType = type;
	}


	public IPipelineTableSchema GetHistorySchema()
	{
		// The schema is recomputed on every call from the current input schema and history
		// settings; nothing is cached.
		return new HistorySchemaTransform(HistorySettings)
			.GetSchema(InputSchema);
	}
}
