/*
 * Wraps a pipeline resource for the UI. It hydrates a domain pipeline from the resource data, and
 * most properties read or write that pipeline. Name and Description are written to both the
 * pipeline and the base resource. Some setters apply side rules: ForReporting can be forced on by
 * active analytics, and switching on incremental load also enforces uniqueness. Model details come
 * from the owning model resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pipeline = ObmeDor.Core.DomainModel.Pipelines.Pipeline;

namespace ObmeDor.UI.Models.Pipeline;

[UsedInTypeScript]
public class PipelineViewModel : ResourceViewModel<PipelineResource>
{
    private readonly IModelResource _modelResource;
    private readonly IPipeline _pipeline;
    private IWarehouseOnlyModelResourceJudge _warehouseOnlyModelJudge;
    private IResourceTagsProvider _resourceTagsProvider;

    public PipelineViewModel(
        PipelineResource pipelineResource,
        IModelResource modelResource,
        IPipelineHydrater hydrater,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IDataSourceReferenceFactory dataSourceReferenceFactory,
        IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge,
        IResourceTagsProvider resourceTagsProvider,
        IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider) : base(
        pipelineResource)
    {
        _modelResource = modelResource;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        _resourceTagsProvider = resourceTagsProvider;
        // The hydrated pipeline is held for the view model's lifetime. Every setter below changes
        // it in place or replaces its parts, and the resource Data is not rewritten here.
        _pipeline = hydrater.Hydrate(
            pipelineResource.Data,
            pipelineReferenceFactory,
            dataSourceReferenceFactory,
            processScriptReferenceFactory,
            templateReferenceHydrater,
            optimizeForWarehouseReportingProvider);
    }

    public Guid Id => (Guid)_pipeline.Id;
    public string ModelName => _modelResource.Name.DefaultCultureValue;

    /// <summary>
    /// If the model server reference or its readable resource is null, the chain yields null and
    /// falls back to default. Cube kinds other than the three named ones report Tabular.
    /// </summary>
    public StorageEngine ModelStorageEngine =>
        _modelResource
            .ModelServerResourceReference?
            .ResourceForRead?
            .Data
            .Cube
            .Match(
                analysisServices => analysisServices.ConnectionInfo.StorageEngine,
                provisionedAnalysisServices => provisionedAnalysisServices.ServerDetails.StorageEngine,
                azureAnalysisServices => azureAnalysisServices.ConnectionInfo.StorageEngine,
                _ => StorageEngine.Tabular
            ) ?? default;

    public SemanticLayerType ModelSemanticLayerType => _modelResource.Data.SemanticLayerType;

    [CanBeNull]
    public string OverriddenDatabaseName
    {
        // This returns null whenever the database name is not overridden, even if a database name
        // is stored.
        get => OverrideDatabaseName ? _pipeline.State.Name.Database : null;
        // The setter replaces the database part of the name whatever OverrideDatabaseName
        // currently is.
        set => _pipeline.State.Name = _pipeline.State.Name.CloneAndSet(new DatabaseName(value));
    }

    public bool OverrideDatabaseName
    {
        get => !_pipeline.State.Name.ShouldUseDisplayForDatabase;
        // Turning the override on keeps the current database name and clears the use-display flag.
        // Turning it off drops the database name to null and sets the flag to true.
        set => _pipeline.State.Name = new PipelineName(_pipeline.State.Name.Display,
            value ? _pipeline.State.Name.Database : null, !value);
    }

    public PipelineErrorMode ErrorMode
    {
        get => _pipeline.ErrorConfiguration.ErrorMode;
        set => _pipeline.ErrorConfiguration.ErrorMode = value;
    }

    public MaterializationMode MaterializationMode
    {
        // The UI and domain enums are mapped by member name in both directions, so their member
        // names must match.
        get => _pipeline.MaterializationMode.ConvertByName<MaterializationMode>();
        set => _pipeline.OverrideMaterializationMode(value.ConvertByName<ObmeDor.Core.DomainModel.PipelineMaterializationMode>());
    }

    public IEnumerable<string> Tags => _resourceTagsProvider.Tags(Resource.Properties);

    public bool ForReporting
    {
        get => _pipeline.ForReporting;
        // The stored value is the request OR-ed with ForceForReporting. For example, setting false
        // while the measure group is enabled still stores true, unless the warehouse-only
        // exception applies.
        set => _pipeline.ForReporting = new ForReporting(value || ForceForReporting());
    }

    private bool ForceForReporting()
    {
        // With the warehouse-visible switch on, a warehouse-only model never forces reporting, so
        // the user's value is kept.
        if (ModellerSwitch.WarehouseVisiblePipelineSetting.Enabled && _warehouseOnlyModelJudge.IsWarehouseOnly(_modelResource))
        {
            return false;
        }

        return _pipeline.Analytics.DimensionEnabled || _pipeline.Analytics.MeasureGroupEnabled;
    }

    public bool PerformWarehouseIncrementalLoad
    {
        get => _pipeline.PerformWarehouseIncrementalLoad;
        // This goes through ConfigureIncrementalLoad so that enabling the load also turns on
        // EnforceUniqueness.
        set => ConfigureIncrementalLoad(new PerformWarehouseIncrementalLoad(value));
    }

    public bool SynchronizeDeletes
    {
        get => _pipeline.SynchronizeDeletes;
        set => _pipeline.SynchronizeDeletes = new SynchronizeDeletes(value);
    }

    public bool EnforceUniqueness
    {
        get => _pipeline.EnforceUniqueness;
        set => _pipeline.EnforceUniqueness = new EnforceUniqueness(value);
    }

    public override string Name
    {
        get => base.Name;

        set
        {
            // The pipeline gets a clone of its name with the new localizable text, and the base
            // resource name is kept in step.
            _pipeline.Name = _pipeline.Name.CloneAndSet(new LocalizableString(value));
            base.Name = value;
        }
    }

    public override string Description
    {
        get => base.Description;
        set
        {
            _pipeline.Description.SetDefaultCultureValue(value);
            base.Description = value;
        }
    }


    public string Notes
    {
        get => Resource.Notes;
        set => Resource.Notes = value;
    }

    public IEnumerable<ProcessScriptReferenceViewModel> ProcessScriptDependencies =>
        _pipeline.ProcessScriptDependencies.Select(s => new ProcessScriptReferenceViewModel(s));

    public bool PicklistEnabled
    {
        get => _pipeline.PicklistConfiguration.Enabled;
        // The picklist configuration is replaced with a `with` copy, so only Enabled changes and
        // the other settings carry over.
        set => _pipeline.PicklistConfiguration = _pipeline.PicklistConfiguration with {Enabled = value};
    }

    [CanBeNull]
    public string PicklistCaptionColumnId
    {
        get => _pipeline.PicklistConfiguration.CaptionColumn?.ColumnId;
        // A null id clears the caption column; any other id must resolve through GetColumnOrThrow
        // against the pipeline schema.
        set => _pipeline.PicklistConfiguration = _pipeline.PicklistConfiguration with
        {
            CaptionColumn = value != null
                ? new LocalColumnReference(_pipeline.Schema.GetColumnOrThrow(new ColumnId(value)))
                : null
        };
    }

    public bool AutomaticMemberRefresh
    {
        get => _pipeline.PicklistConfiguration.AutomaticMemberRefresh;
        set => _pipeline.PicklistConfiguration = _pipeline.PicklistConfiguration with {AutomaticMemberRefresh = value};
    }

    [CanBeNull]
    public string PicklistCaptionName => _pipeline.PicklistConfiguration.CaptionColumn?.Name;

    /// <summary>
    /// Disabling incremental load leaves EnforceUniqueness as it was; only enabling changes it.
    /// </summary>
    private void ConfigureIncrementalLoad(PerformWarehouseIncrementalLoad incrementalLoad)
    {
        _pipeline.PerformWarehouseIncrementalLoad = incrementalLoad;
        if (incrementalLoad)
        {
            // Incremental load is incompatible with multiple uploads always being merged (unless deletes are being synchronized).
            // Therefore the deduplication need to be enforced.
            _pipeline.EnforceUniqueness = new EnforceUniqueness(true);
        }
    }
}
