/*
 * Builds the view model for one output column of a pipeline step by asking each transform setting
 * on that step whether it defines the column. The step's pre-transform schemas are walked in
 * reverse. Each transform setting is sent through a Match on its concrete kind, and the first
 * non-null view model wins. If no setting claims the column, a generic builder produces the
 * initial model. Some setting kinds are hydrated before use, with the shared reference factory or
 * the template-reference hydrater. Lookup and snapshotting settings also use a relationship
 * provider and a parent-pipeline judge that the constructor builds once from the pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.OutColumn;

class OutColumnViewModelFactory : IOutColumnViewModelFactory
{
	private readonly IPipeline _pipeline;
	private readonly IInitialOutColumnViewModelBuilder _initialOutColumnViewModelBuilder;
	private readonly ISpecificOutColumnViewModelFactoryProvider _specificOutColumnViewModelFactoryProvider;
	private readonly IStepTransforms _stepTransforms;
	private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
	private readonly ICalculationTransformSettingsHydrater _calculationTransformSettingsHydrater;
	private readonly IHistorySnapshottingSettingsHydrater _historySnapshottingSettingsHydrater;
	private readonly ICommonOutputTransformSettingsHydrater _commonOutputTransformSettingsHydrater;
	private readonly ICommonOutputStepTemplateReferenceHydrater _commonOutputStepTemplateReferenceHydrater;
	private readonly ISqlStatementSettingsHydrater _sqlStatementSettingsHydrater;
	private readonly ILookupSettingsHydrater _lookupSettingsHydrater;
	private readonly IRestSchemaProvider _restSchemaProvider;
	private readonly IRelationshipProviderReference _relationshipProviderReference;
	private readonly IIsParentPipelineJudge _isParentPipelineJudge;

	public OutColumnViewModelFactory (
		IPipeline pipeline
		, IInitialOutColumnViewModelBuilder initialOutColumnViewModelBuilder
		, ISpecificOutColumnViewModelFactoryProvider specificOutColumnViewModelFactoryProvider
		, IStepTransforms stepTransforms
		, IPipelineReferenceFactory pipelineReferenceFactory
		, ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater
		, IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater
		, ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater
		, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater
		, ISqlStatementSettingsHydrater sqlStatementSettingsHydrater
		, ILookupSettingsHydrater lookupSettingsHydrater
		, IRestSchemaProvider restSchemaProvider
		)
	{
		_pipeline = pipeline;
		_initialOutColumnViewModelBuilder = initialOutColumnViewModelBuilder;
		_specificOutColumnViewModelFactoryProvider = specificOutColumnViewModelFactoryProvider;
		_stepTransforms = stepTransforms;
		_pipelineReferenceFactory = pipelineReferenceFactory;
		_calculationTransformSettingsHydrater = calculationTransformSettingsHydrater;
		_historySnapshottingSettingsHydrater = historySnapshottingSettingsHydrater;
		_commonOutputTransformSettingsHydrater = commonOutputTransformSettingsHydrater;
		_commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
		_sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
		_lookupSettingsHydrater = lookupSettingsHydrater;
		_restSchemaProvider = restSchemaProvider;
		// Built once from the pipeline's state and handed to every lookup and history-snapshotting
		// hydration this factory performs.
		_relationshipProviderReference = new InstanceRelationshipProviderReference(_pipeline.State);
		// The cast to IHasDomainId gives the judge the pipeline's own id. It throws
		// InvalidCastException if the pipeline does not implement that interface.
		_isParentPipelineJudge = new IsParentPipelineJudge(((IHasDomainId)_pipeline).Id);
	}

	/// <summary>
	/// Resolves the step by id and the column from that step's own output schema, then defers to
	/// the overload below.
	/// </summary>
	public IOutColumnViewModel CreateOutColumnModel (System.Guid stepId, ColumnId columnId)
	{
		var step = _pipeline[stepId];
		var column = step.GetSchema()[columnId];
		return CreateOutColumnModel(step, column);
	}

	public IOutColumnViewModel CreateOutColumnModel (IStep step, IColumn column)
	{
		// Reverse puts the last pre-transform entry first, so a later transform that defines the
		// column takes precedence over earlier ones.
		var modifiedSchemas = _stepTransforms.PreTransformSchemas(step, _commonOutputStepTemplateReferenceHydrater).Reverse();

		// The specific factory is created once for this step and column, then reused for every
		// setting tried below.
		var factory = _specificOutColumnViewModelFactoryProvider.Create(step, column);
		// This pattern handles generic cases, and allows inherited interfaces to specify that they are of the lower interface kind, i.e. IUnionMapping and IBothSideUnionMapping
		var specificModel = modifiedSchemas
			.Select(t => Create(t, factory, step, column, _relationshipProviderReference, _isParentPipelineJudge))
			.FirstOrDefault(c => c != null);
		// Select is lazy, so FirstOrDefault stops calling Create, and any hydration inside it, at
		// the first non-null model. When nothing matches, including when the step has no
		// pre-transform entries, the generic builder is used.
		return specificModel ?? _initialOutColumnViewModelBuilder.Build(step, column);
	}

	/// <summary>
	/// Maps one transform setting to a view model for the column, or to null when that transform
	/// does not define it. Match takes one handler per settings kind by position, so any entry
	/// added or moved must follow the Match signature. Two kinds always give null, and column
	/// mappings go straight to the factory.
	/// </summary>
	private IOutColumnViewModel Create (
		(IWarehouseTransformSettings TransformSettings, IPipelineTableSchema Schema) transformSettings
		, ISpecificOutColumnViewModelFactory viewModelFactory
		, IStep step
		, IColumn column
		, IRelationshipProviderReference relationshipProviderReference
		, IIsParentPipelineJudge isParentPipelineJudge
		)
	{
		return transformSettings.TransformSettings.Match<IOutColumnViewModel>(
			ForAggregate,
			viewModelFactory.CreateColumnMappingTransform,
			_ => null,
			ForHistory,
			ForCalculation,
			ForHistoryCompensating,
			ForHistoryScd,
			ForHistorySnapshotting,
			ForLookup,
			ForSqlStatement,
			ForUnion,
			_ => null,
			ForUnpivot,
			ForCommonOutput,
			ForClassification,
			ForRest,
			ForForecasting
			);

		// This handler does not check the column id itself; it hydrates the SQL settings and
		// leaves the result to the factory.
		IOutColumnViewModel ForSqlStatement (SqlStatementSettings settings)
		{
			var hydratedSettings = _sqlStatementSettingsHydrater.Hydrate(settings, _pipelineReferenceFactory);
			return viewModelFactory.CreateSqlStatement(hydratedSettings);
		}

		// Each of the three union column-setting shapes goes to its own factory method.
		IOutColumnViewModel ForUnion (UnionSettings unionSettings) =>
			unionSettings.GetColumnSettings(column.Id)
				.Safe(c =>
					c.Match(
						settings => viewModelFactory.CreateBothSideUnionMapping(settings),
						// This doesn't apply when staging, but it's present so that this isn't required elsewhere
						settings => viewModelFactory.CreateHostSideOnlyUnionMapping(settings),
						// This doesn't apply when staging, but it's present so that this isn't required elsewhere
						settings => viewModelFactory.CreateUnionSideOnlyUnionMapping(settings)
						)
				);

		// The row-count and primary-key outputs are checked before per-column settings. When
		// either setting is absent, the ?. yields null, so that check falls through instead of
		// throwing.
		IOutColumnViewModel ForAggregate (AggregateSettings settings)
		{
			if(settings.RowCountSettings?.OutputColumnId == column.Id)
				return viewModelFactory.CreateRowCountAggregationColumn(settings.RowCountSettings);
			if(settings.PrimaryKeySettings?.OutputColumnId == column.Id)
				return viewModelFactory.CreatePrimaryKeyAggregationColumn(settings.PrimaryKeySettings);

			return settings.GetColumnSettings(column.Id).Safe(viewModelFactory.CreateAggregationColumn);
		}

		// Hydration and creation are applied through Select on the optional settings, and OrNull
		// turns an empty result into null.
		IOutColumnViewModel ForLookup (LookupTransformSettings settings)
		{
			var lookupSettings = settings.GetColumnSettings(column.Id).Maybe();
			
			var hydratedLookupSettings = lookupSettings.Select(c => _lookupSettingsHydrater.Hydrate(c, relationshipProviderReference, isParentPipelineJudge, _pipelineReferenceFactory));
			return hydratedLookupSettings.Select(viewModelFactory.CreateLookup).OrNull();
		}

		// Unlike lookup, the whole calculation settings object is hydrated first, and only then
		// searched for this column's entry.
		IOutColumnViewModel ForCalculation (CalculationTransformSettings settings)
		{
			return _calculationTransformSettingsHydrater.HydrateSettings(settings, _pipelineReferenceFactory)
				.GetColumnSettings(column.Id)
				.Safe(viewModelFactory.CreateCalculation);
		}

		// Measure and pass-through settings are looked up by column id, but the pivot setting is
		// not. If the first two miss and PivotColumnSettings is set, every remaining column gets
		// the pivot model.
		IOutColumnViewModel ForUnpivot (UnpivotSettings settings)
		{
			var measureColumnSettings = settings.GetMeasureColumnSettings(column.Id);
			if(measureColumnSettings != null)
				return viewModelFactory.CreateUnpivotMeasureColumn(measureColumnSettings);

			var passThroughColumnSettings = settings.GetPassThroughColumnSettings(column.Id);
			if(passThroughColumnSettings != null)
				return viewModelFactory.CreateUnpivotPassThroughColumn(passThroughColumnSettings);

			var pivotColumnSettings = settings.PivotColumnSettings;
			if(pivotColumnSettings != null)
				return viewModelFactory.CreateUnpivotPivotColumn(pivotColumnSettings);

			return null;
		}

		// Per-column history settings take precedence. Otherwise the generated columns for
		// duration, is-current, revision, revision start and revision end are searched by output
		// column id.
		IOutColumnViewModel ForHistory (HistorySettings settings)
		{
			var columnSettings = settings.GetSettings(column.Id);
			if(columnSettings != null)
				return viewModelFactory.CreateHistoryColumn(columnSettings);

			// Unset generated columns are dropped first. ToDictionary then throws on a repeated
			// OutputColumnId, so the remaining generated columns must have distinct ids.
			return CreatingOutputColumnSettings()
				.Where(s => s != null)
				.ToDictionary(s => s.OutputColumnId) //We don't need an order here as they should always be unique
				.Get(column.Id)
				.Safe(viewModelFactory.CreateCreatingOutputHistoryColumn);

			// Local iterator that yields the five generated-column settings in a fixed order; any
			// of them may be null.
			IEnumerable<ICreatingOutputHistoryColumnSettings> CreatingOutputColumnSettings ()
			{
				yield return settings.DurationColumnSettings;
				yield return settings.IsCurrentColumnSettings;
				yield return settings.RevisionColumnSettings;
				yield return settings.RevisionStartColumnSettings;
				yield return settings.RevisionEndColumnSettings;
			}
		}

		// Only the revision-date output is handled here; every other column gives null.
		IOutColumnViewModel ForHistoryScd (HistoryScdSettings scdSettings) =>
			scdSettings.RevisionDate?.OutputColumnId == column.Id ? viewModelFactory.CreateRevisionDateColumn(scdSettings.RevisionDate) : null;

		// Hydration runs on each call, before the output id is compared.
		IOutColumnViewModel ForHistorySnapshotting (HistorySnapshottingSettings snapshottingSettings)
		{
			var hydratedSnapshottingSettings = _historySnapshottingSettingsHydrater.Hydrate(snapshottingSettings, relationshipProviderReference, isParentPipelineJudge, _pipelineReferenceFactory);
			return hydratedSnapshottingSettings.SnapshotDateColumnSettings?.OutputColumnId == column.Id
				       ? viewModelFactory.CreateHistorySnapshotDateColumn(hydratedSnapshottingSettings.SnapshotDateColumnSettings)
				       : null;
		}

		// The compensating column is checked before the revision date, so if both shared an output
		// id the compensating model would win.
		IOutColumnViewModel ForHistoryCompensating (HistoryCompensatingSettings compensatingSettings)
		{
			if(compensatingSettings.CompensatingColumnSettings?.OutputColumnId == column.Id)
				return viewModelFactory.CreateHistoryCompensatingColumn(compensatingSettings.CompensatingColumnSettings);
			if(compensatingSettings.RevisionDate?.OutputColumnId == column.Id)
				return viewModelFactory.CreateRevisionDateColumn(compensatingSettings.RevisionDate);

			return null;
		}

		// Mapped settings take precedence over unmapped ones. A column that matches neither gets
		// the common-output pass-through model instead of null.
		IOutColumnViewModel ForCommonOutput (CommonOutputTransformSettingsState commonOutputTransformSettings)
		{
			var hydratedSettings = _commonOutputTransformSettingsHydrater.Hydrate(commonOutputTransformSettings, _commonOutputStepTemplateReferenceHydrater);
			// Both lookups use the schema paired with these settings, not the step's final schema.
			var mappedSetting = hydratedSettings.GetMappedColumnSetting(column.Id, transformSettings.Schema);
			if(mappedSetting != null)
				return viewModelFactory.CreateCommonOutputMappedColumn(mappedSetting);

			var unMappedSetting = hydratedSettings.GetUnmappedColumnSetting(column.Id, transformSettings.Schema);
			if(unMappedSetting != null)
				return viewModelFactory.CreateCommonOutputUnmappedColumn(unMappedSetting);

			return viewModelFactory.CreateCommonOutputPassThroughColumn();
		}

		// Columns other than the classification output are treated as pass-throughs, so they get a
		// model only if they exist in the step's input schema.
		IOutColumnViewModel ForClassification (ClassificationSettings classificationSettings)
		{
			if(classificationSettings.ClassificationColumn.OutputColumnId != column.Id)
				return Passthrough();

			return viewModelFactory.CreateClassificationOutputColumn(classificationSettings);
		}

		// A column counts as a REST output only if one of the mapped outputs names it as its step
		// output column; otherwise it is handled as a pass-through.
		IOutColumnViewModel ForRest (RestSettings restSettings)
		{
			var isMappedOutput = _restSchemaProvider.GetMappedOutputs(restSettings).Any(output => output.StepOutputColumn.OutputColumnId == column.Id);
			if(!isMappedOutput)
				return Passthrough();

			return viewModelFactory.CreateRestOutputColumn(restSettings);
		}

		// Only the timestamp column of the fixed forecasts table schema gets a dedicated model;
		// the forecasting settings themselves are not consulted.
		IOutColumnViewModel ForForecasting (ForecastingSettings forecastingSettings)
		{
			if(column.Id != ForecastingSchemas.ForecastsTable.TimestampColumn.Id)
				return Passthrough();

			return viewModelFactory.CreateForecastingPredictionTimestampOutputColumn();
		}

		// A null from here lets the search move on to the next transform setting and, if none
		// claims the column, to the initial builder.
		IOutColumnViewModel Passthrough ()
		{
			//This represents a column that is only a passthrough, and so it has no settings

			//Knowing this column came from this step, we can create a passthrough view model
			var inputColumn = step.InputSchema[column.Id];
			if(inputColumn == null)
				return null; //If we create a passthough column view model for a column that didn't come from this step, it will lead to issues with disconnected columns not being cleaned

			return viewModelFactory.CreatePassthroughColumn();
		}
	}
}
