/*
 * Points a forecasting step's aggregation at a calendar level. It finds the model's single date
 * pipeline and the chosen calendar hierarchy, then builds a cube relationship from the step's
 * granularity column to the calendar column of the matching type. That relationship replaces any
 * earlier one, and the new aggregation settings are stored on the step. All of this runs inside
 * the validation runner started by Execute. The previous granularity is read before the settings
 * change, so the column cascade can compare the old and new column ids.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Date;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Models.Step.Forecasting;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting;

[UsedInTypeScript]
public class SetForecastingAggregationSettingsCommand : IAsyncCommand
{
	private readonly IPipeline pipeline;
	private readonly IReadOnlyModel model;
	private readonly IValidationRunner validationRunner;
	private readonly IDatePipelinesProvider datePipelinesProvider;
	private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
	private readonly IPipelineRelationshipMutator relationshipMutator;
	private readonly IForecastingColumnChangeHelper forecastingColumnChangeHelper;

	public required Guid StepId { get; set; }

	public required Guid CalendarId { get; set; }

	public required ForecastingGranularityViewModel GranularityViewModel { get; set; }

	public SetForecastingAggregationSettingsCommand(
		IPipeline pipeline,
		IReadOnlyModel model,
		IValidationRunner validationRunner,
		IDatePipelinesProvider datePipelinesProvider,
		IPipelineReferenceStateFactory pipelineReferenceStateFactory,
		IPipelineRelationshipMutator relationshipMutator,
		IForecastingColumnChangeHelper forecastingColumnChangeHelper
	)
	{
		this.pipeline = pipeline;
		this.model = model;
		this.validationRunner = validationRunner;
		this.datePipelinesProvider = datePipelinesProvider;
		this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
		this.relationshipMutator = relationshipMutator;
		this.forecastingColumnChangeHelper = forecastingColumnChangeHelper;
	}
	
	public Task Execute()
	{
		// UpdateSetting runs synchronously inside the validation runner, so the returned task has
		// already finished.
		validationRunner.RunAndValidate(UpdateSetting);
		return Task.CompletedTask;
	}

	private void UpdateSetting()
	{
		var datePipeline = GetDatePipeline();
		var calendarHierarchy = GetCalendarHierarchy(datePipeline, CalendarId);
		var newGranularity = EnumTypeHelper.ConvertByName<ForecastingGranularity>(GranularityViewModel);

		// This is read before the settings are replaced below. It is null when the step has no
		// aggregation settings yet, and the cascade then gets a null old id.
		var oldGranularity = ForecastingStep.ForecastingSettings.ForecastingAggregationSettings?.Safe(s => s.Granularity.GetPipelineGranularity());
		var newGranularityColumn = newGranularity.GetPipelineGranularity();
		
		// The new relationship is built before the old one is removed. A missing calendar level
		// therefore throws before the pipeline is changed.
		var cubeRelationshipState = CreateRelationToDatePipeline(datePipeline, newGranularity, calendarHierarchy);

		// Only an existing aggregation has a relationship to remove. It is removed before the new
		// one is added, so the earlier forecasting relationship is not left in the pipeline.
		var datePipelineRelationshipId = ForecastingStep.ForecastingSettings.ForecastingAggregationSettings?.Relationship.RelationshipId;
		if (datePipelineRelationshipId is not null) 
			pipeline.RemoveRelationship(datePipelineRelationshipId);
		
		relationshipMutator.AddCubeRelationship(pipeline, cubeRelationshipState);

		// The with expression copies the settings record and replaces only the aggregation part.
		// The stored reference wraps the same relationship state that was just added.
		ForecastingStep.ForecastingSettings = ForecastingStep.ForecastingSettings with
		{
			ForecastingAggregationSettings = new ForecastingAggregationSettings(
				new RelationshipReferenceState(cubeRelationshipState),
				CalendarId,
				newGranularity
			)
		};

		// Cascade granularity column changes
		forecastingColumnChangeHelper.CascadeColumnChanges(pipeline, ForecastingStep, oldGranularity?.Id, newGranularityColumn.Id);
	}

	private CubeRelationshipState CreateRelationToDatePipeline(
		IPipeline<IFromDateSettingsLoader> datePipeline,
		ForecastingGranularity granularity,
		CalendarHierarchy calendarHierarchy
	)
	{
		// Keyed by calendar column type, so ToDictionary throws if the hierarchy has two levels of
		// the same type.
		var columnsByType = calendarHierarchy.CaptionedLevelColumns.ToDictionary(
			clc => clc.CalendarColumnType,
			clc => clc.Column
		);

		// A single mapping joins the step's local granularity column to the level column whose
		// calendar column type equals granularity.ToCalendarColumnType(). The indexer throws
		// KeyNotFoundException when the hierarchy has no such level.
		var cubeRelationship = new CubeRelationshipState(
			pipelineReferenceStateFactory.CreateReferenceState(datePipeline),
			new[]
			{
				new RelationshipMapping(
					new LocalColumnReference(granularity.GetPipelineGranularity()),
					new RemoteColumnReference(columnsByType[granularity.ToCalendarColumnType()])
				)
			},
			new LocalizableString("Forecasting relationship")
		)
		{
			IsAttributeRelationship = true
		};

		return cubeRelationship;
	}

	private IPipeline<IFromDateSettingsLoader> GetDatePipeline()
	{
		// SingleOrDefault returns null when the model has no date pipeline, which becomes
		// ExpectedASingleDatePipelineException. With two or more date pipelines it throws
		// InvalidOperationException itself.
		var datePipeline = datePipelinesProvider.GetDatePipelines(model).SingleOrDefault();

		return datePipeline ?? throw new ExpectedASingleDatePipelineException();
	}

	private static CalendarHierarchy GetCalendarHierarchy(IPipeline<IFromDateSettingsLoader> datePipeline, Guid calendarId)
	{
		var calendarHierarchies = datePipeline.Loader.DateSettings.CalendarHierarchies;
		// First throws InvalidOperationException when no hierarchy has the requested id.
		var calendarHierarchy = calendarHierarchies.First(cal => cal.Id == calendarId);

		return calendarHierarchy;
	}
	
	/// <summary>
	/// The step is resolved from the pipeline on every access rather than cached. The cast throws
	/// InvalidCastException if StepId names a step that is not a forecasting step.
	/// </summary>
	private IForecastingStep ForecastingStep => ((IForecastingStep) pipeline[StepId]);
}
