/*
 * Inserts a new pipeline step of a chosen type after an existing step, and presets the new step's
 * settings for aggregate and unpivot steps. InsertStepCommand.Execute checks the licence when a
 * feature switch is on. Then, inside the validation runner, it gives the step adder a factory
 * picked by StepType, the two step ids and a localized default name. The two Configured factories
 * here implement CreateStep by creating the step state and hydrating it against the parent
 * pipeline. They then apply presets through updaters whose column cascaders have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;
using ClassificationStepFactory = ObmeDor.Core.DomainModel.Pipelines.Steps.ClassificationStepFactory;

namespace ObmeDor.UI.Commands;

/// <summary>
/// Revert throws NotSupportedException, so an insert cannot be undone through this command. The
/// three required properties must be set in the object initializer before Execute runs.
/// </summary>
[UsedInTypeScript]
public class InsertStepCommand : ICommand
{
    private readonly IPipeline pipeline;
    private readonly IStepAdder stepAdder;
    private readonly ConfiguredAggregateStepFactory aggregateStepFactory;
    private readonly MappingStepFactory mappingStepFactory;
    private readonly ConfiguredUnpivotStepFactory unpivotStepFactory;
    private readonly ConfiguredHistoryStepFactory historyStepFactory;
    private readonly UnionStepFactory unionStepFactory;
    private readonly SqlStepFactory sqlStepFactory;
    private readonly CommonOutputStepFactory commonOutputStepFactory;
    private readonly ClassificationStepFactory classificationStepFactory;
    private readonly RestStepFactory restStepFactory;
    private readonly ForecastingStepFactory forecastingStepFactory;
    private readonly IValidationRunner validationRunner;
    private readonly GarmeFen.Licensing.ILicensedFeaturesProvider licensedFeaturesProvider;

    public InsertStepCommand(
        IPipeline pipeline,
        IStepAdder stepAdder,
        ConfiguredAggregateStepFactory aggregateStepFactory,
        MappingStepFactory mappingStepFactory,
        ConfiguredUnpivotStepFactory unpivotStepFactory,
        ConfiguredHistoryStepFactory historyStepFactory,
        UnionStepFactory unionStepFactory,
        SqlStepFactory sqlStepFactory,
        CommonOutputStepFactory commonOutputStepFactory,
        ClassificationStepFactory classificationStepFactory,
        RestStepFactory restStepFactory,
        ForecastingStepFactory forecastingStepFactory,
        IValidationRunner validationRunner,
        GarmeFen.Licensing.ILicensedFeaturesProvider licensedFeaturesProvider)
    {
        this.pipeline = pipeline;
        this.stepAdder = stepAdder;
        this.aggregateStepFactory = aggregateStepFactory;
        this.mappingStepFactory = mappingStepFactory;
        this.unpivotStepFactory = unpivotStepFactory;
        this.historyStepFactory = historyStepFactory;
        this.unionStepFactory = unionStepFactory;
        this.sqlStepFactory = sqlStepFactory;
        this.commonOutputStepFactory = commonOutputStepFactory;
        this.classificationStepFactory = classificationStepFactory;
        this.restStepFactory = restStepFactory;
        this.forecastingStepFactory = forecastingStepFactory;
        this.validationRunner = validationRunner;
        this.licensedFeaturesProvider = licensedFeaturesProvider;
    }

    /// <summary>
    /// Id of the existing step the new one is placed after, passed unchanged to the step adder.
    /// </summary>
    public required Guid AfterStepId { get; set; }

    /// <summary>
    /// Id the new step is given, chosen by the caller and passed to the step adder.
    /// </summary>
    public required Guid AddedStepId { get; set; }

    public required StepType StepType { get; set; }

    public void Execute()
    {
        // The licence check runs only while the switch is on, and it happens before the validation
        // runner is entered, so it is outside the stop and restart of validation.
        if (ModellerCoreSwitch.LicensedAdvancedPipelineSteps.Enabled)
        {
            licensedFeaturesProvider.EnsureIsLicensed(StepType);
        }

        // GetStepFactory is called inside the lambda, so an unsupported StepType throws after
        // validation has already been stopped.
        validationRunner.RunAndValidate(() => stepAdder.AddStep(pipeline, AfterStepId, GetStepFactory(), AddedStepId,
            PipelineText.Step_Add_DefaultName));
    }

    /// <summary>
    /// Maps each insertable StepType to its injected factory; for example StepType.Basic yields
    /// mappingStepFactory. Initial cannot be inserted and throws InvalidOperationException, and any
    /// value outside the listed cases throws ArgumentOutOfRangeException.
    /// </summary>
    private IStepFactory GetStepFactory() => StepType switch
    {
        StepType.Aggregate => aggregateStepFactory,
        StepType.Basic => mappingStepFactory,
        StepType.Union => unionStepFactory,
        StepType.Sql => sqlStepFactory,
        StepType.Unpivot => unpivotStepFactory,
        StepType.History => historyStepFactory,
        StepType.CommonOutput => commonOutputStepFactory,
        StepType.Initial => throw new InvalidOperationException(),
        StepType.Classification => classificationStepFactory,
        StepType.Rest => restStepFactory,
        StepType.Forecasting => forecastingStepFactory,
        _ => throw new ArgumentOutOfRangeException("StepType")
    };

    public void Revert()
    {
        throw new NotSupportedException();
    }
}

/// <summary>
/// Creates an aggregate step preset to the default template (as 057's sibling factory; the single-aggregated-value template is in no file).
/// </summary>
public class ConfiguredAggregateStepFactory : IStepFactory
{
    private readonly IAggregateStepFactory stepFactory;
    private readonly ISetAggregateStepTemplateUpdater setAggregateStepTemplateUpdater;
    private readonly IAggregateStepHydrater stepHydrater;
    private readonly IPipeline parentPipeline;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;

    public ConfiguredAggregateStepFactory(
        IAggregateStepFactory stepFactory,
        ISetAggregateStepTemplateUpdater setAggregateStepTemplateUpdater,
        IAggregateStepHydrater stepHydrater,
        IPipeline pipeline,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        this.stepFactory = stepFactory;
        this.setAggregateStepTemplateUpdater = setAggregateStepTemplateUpdater;
        this.stepHydrater = stepHydrater;
        this.parentPipeline = pipeline;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
    }

    /// <summary>
    /// Returns the state object; the hydrated step is used only to apply the Default aggregation
    /// template.
    /// </summary>
    public IStepState CreateStep(Guid newStepId, string name, IStep previousStep)
    {
        var stepState = stepFactory.CreateAggregateStep(newStepId, name, previousStep);

        // Hydration binds the new state to the parent pipeline's relationship state and id, giving
        // the template updater a live step to work on.
        var step = stepHydrater.Hydrate(stepState, new InstanceRelationshipProviderReference(parentPipeline.State),
            new IsParentPipelineJudge(parentPipeline.Id), pipelineReferenceFactory);
        
        // The template is applied with a cascader whose methods do nothing, so columns the
        // template adds or updates are not propagated to other steps of the pipeline.
        setAggregateStepTemplateUpdater.SetTemplate(parentPipeline, step, AggregationTemplate.Default,
            new NullAddAndUpdateColumnStepCascader());
        
        return stepState;
    }

    /// <summary>
    /// Every method has an empty body, so no added or updated column reaches any step beyond the
    /// one being created.
    /// </summary>
    private class NullAddAndUpdateColumnStepCascader : IAddAndUpdateColumnsStepCascader
    {
        public void CascadeAddAndUpdateColumns(IReadOnlyList<ObmeDor.Core.Relational.ColumnId> columnIds, IStep step, IPipeline pipeline)
        {
        }

        public void CascadeAddAndUpdateColumn(ObmeDor.Core.Relational.ColumnId columnId, IStep step, IPipeline pipeline)
        {
        }

        public void CascadeAddAndUpdateColumnsForAllSteps(IReadOnlyList<ObmeDor.Core.Relational.ColumnId> columnIds, IPipeline pipeline)
        {
        }
    }
}

/// <summary>
/// Creates an unpivot step and presets it from the parent pipeline's analytics. The pivot output
/// column becomes an attribute, and also a key when the pipeline has a primary key. One new measure
/// column is added, and each input column is either unpivoted into that measure or passed through.
/// </summary>
public class ConfiguredUnpivotStepFactory : IStepFactory
{
    private readonly IUnpivotStepFactory stepFactory;
    private readonly IPipeline parentPipeline;
    private readonly ISetUnpivotMeasureColumnUpdater setUnpivotMeasureColumnUpdater;
    private readonly IModelConnectionProvider modelConnectionProvider;
    private readonly IUnpivotStepHydrater stepHydrater;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;
    private readonly IUniqueNameGenerator uniqueNameGenerator;

    public ConfiguredUnpivotStepFactory(
        IUnpivotStepFactory stepFactory,
        IPipeline pipeline,
        ISetUnpivotMeasureColumnUpdater setUnpivotMeasureColumnUpdater,
        IModelConnectionProvider modelConnectionProvider,
        IUnpivotStepHydrater stepHydrater,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IUniqueNameGenerator uniqueNameGenerator)
    {
        this.stepFactory = stepFactory;
        this.parentPipeline = pipeline;
        this.setUnpivotMeasureColumnUpdater = setUnpivotMeasureColumnUpdater;
        this.modelConnectionProvider = modelConnectionProvider;
        this.stepHydrater = stepHydrater;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
        this.uniqueNameGenerator = uniqueNameGenerator;
    }

    /// <summary>
    /// The order is fixed: the measure column must exist before ConfigureUnpivotsAndPassthroughs,
    /// which assigns input columns to it.
    /// </summary>
    public IStepState CreateStep(Guid newStepId, string name, IStep previousStep)
    {
        var unpivotStepState = stepFactory.CreateUnpivotStep(newStepId, name, previousStep);

        var unpivotStep = HydrateStep(unpivotStepState);

        ConfigurePivotColumnAnalytics(unpivotStep);

        var measureColumnSettings = ConfigureNewMeasureColumn(unpivotStep);

        ConfigureUnpivotsAndPassthroughs(unpivotStep, measureColumnSettings);
        
        return unpivotStepState;
    }

    /// <summary>
    /// Turns on attribute analytics for the pivot output column. When the pipeline already has a
    /// primary key column, the pivot column is also added as a key and its data type is switched to
    /// one valid for keys.
    /// </summary>
    private void ConfigurePivotColumnAnalytics(IUnpivotStep unpivotStep)
    {
        var pivotColumnId = unpivotStep.UnpivotSettings.PivotColumnSettings.OutputColumnId;

        parentPipeline.Analytics[pivotColumnId]
            .AttributeAnalytics.Enabled = true;

        if (parentPipeline.Analytics.PrimaryKeyColumnId != null)
        {
            // The column is read from the step's output schema so that its current data type is
            // the starting point for the key type.
            var column = unpivotStep.GetSchema()[pivotColumnId];

            parentPipeline.Analytics.AddKey(new LocalColumnReference(column));

            unpivotStep.UnpivotSettings.PivotColumnSettings.DataType = GetDataTypeValidForKey(column.DataType);
        }
    }

    /// <summary>
    /// Falls back to the source type when no key type is found; a null from
    /// GetValidDataTypeForPrimaryKey leaves the pivot column's type as it was.
    /// </summary>
    private ObmeDor.Core.Relational.DataType GetDataTypeValidForKey(ObmeDor.Core.Relational.DataType sourceDataType) =>
        GetValidDataTypeForPrimaryKey(sourceDataType) ?? sourceDataType;

    /// <summary>
    /// Asks the model server's warehouse capabilities for a data type valid as a primary key; the
    /// nullable result feeds GetDataTypeValidForKey.
    /// </summary>
    private ObmeDor.Core.Relational.DataType? GetValidDataTypeForPrimaryKey(ObmeDor.Core.Relational.DataType dataType) =>
        modelConnectionProvider.ModelServer.Safe(ms =>
            ms.Warehouse.Capabilities.SupportedPrimaryKeyDataTypeJudge.GetValidDataTypeForPrimaryKey(dataType));

    /// <summary>
    /// Adds one measure column with a fresh id, named after the pipeline's default-culture display
    /// name, and returns its settings by looking that id up again. First throws if no setting with
    /// that id was added.
    /// </summary>
    private UnpivotMeasureColumnSettings ConfigureNewMeasureColumn(IUnpivotStep unpivotStep)
    {
        var measureColumnId = ObmeDor.Core.Relational.ColumnId.New();
        // An add-column cascader with empty methods keeps the new measure column from being
        // cascaded to other steps.
        var addMeasureUpdater = new AddUnpivotMeasureUpdater(new NullAddColumnStepCascader(), parentPipeline,
            uniqueNameGenerator);
        addMeasureUpdater.AddUnpivotMeasure(unpivotStep, measureColumnId, parentPipeline.Name.Display.DefaultCultureValue);
        return unpivotStep.UnpivotSettings.MeasureColumnSettings.First(c => c.OutputColumnId == measureColumnId);
    }

    /// <summary>
    /// Splits the input columns in two. Those ShouldUnpivot accepts are mapped onto the single new
    /// measure column, and every remaining input column gets a pass-through setting. ToArray fixes
    /// the unpivot set once, before Except compares against it.
    /// </summary>
    private void ConfigureUnpivotsAndPassthroughs(
        IUnpivotStep unpivotStep,
        UnpivotMeasureColumnSettings measureColumn)
    {
        var unpivotColumns = unpivotStep.InputSchema.Columns
            .Where(c => ShouldUnpivot(c.Id)).ToArray();
        
        unpivotColumns.ForEach(c =>
            setUnpivotMeasureColumnUpdater.SetMeasureColumn(unpivotStep, c.Id, measureColumn));
        
        unpivotStep.InputSchema.Columns.Except(unpivotColumns).ForEach(c =>
            unpivotStep.UnpivotSettings.AddSettings(new UnpivotPassThroughColumnSettings(c.Id)));
    }

    private IUnpivotStep HydrateStep(UnpivotStepState stepState) => 
        stepHydrater.Hydrate(stepState, new InstanceRelationshipProviderReference(parentPipeline.State),
            new IsParentPipelineJudge(parentPipeline.Id), pipelineReferenceFactory);
    
    /// <summary>
    /// A column is unpivoted only if it has an analytics entry with measure analytics on and
    /// attribute analytics off. For input columns A (measure on, attribute off), B (measure on,
    /// attribute on) and C (no entry), only A is unpivoted; B and C pass through.
    /// </summary>
    private bool ShouldUnpivot(ObmeDor.Core.Relational.ColumnId columnId) =>
        parentPipeline.Analytics.ColumnAnalytics.TryGetValue(columnId, out var analytics) &&
        analytics.MeasureAnalytics.Enabled && !analytics.AttributeAnalytics.Enabled;


    /// <summary>
    /// Every method has an empty body, so the measure column added in ConfigureNewMeasureColumn is
    /// not cascaded to any step.
    /// </summary>
    private class NullAddColumnStepCascader : IAddColumnStepCascader
    {
        public void CascadeAddColumnAfterStep(ObmeDor.Core.Relational.ColumnId columnId, IStep step, IPipeline pipeline)
        {
        }

        public void CascadeAddColumnsAfterStep(IReadOnlyList<ObmeDor.Core.Relational.ColumnId> columnIds, IStep step, IPipeline pipeline)
        {
        }

        public void CascadeAddColumnForAllSteps(ObmeDor.Core.Relational.ColumnId columnId, IPipeline pipeline)
        {
        }

        public void CascadeAddColumnsForAllSteps(IReadOnlyList<ObmeDor.Core.Relational.ColumnId> columnIds,
            IPipeline pipeline)
        {
        }
    }
}
