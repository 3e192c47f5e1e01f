/*
 * Adds a pass-through column to an unpivot step. It rebuilds a pipeline object and the unpivot
 * step from the stored pipeline resource data, then hands both, with the column id, to the
 * updater, all inside the validation runner. Revert does nothing, so the change isn't undone
 * through this command.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddPassThroughColumnUnpivotCommand(
    PipelineResource pipelineResource,
    IValidationRunner validationRunner,
    IAddUnpivotPassThroughColumnUpdater addUnpivotPassThroughColumnUpdater,
    IUnpivotStepHydrater unpivotStepHydrater,
    IPipelineHydrater pipelineHydrater,
    IPipelineReferenceFactory pipelineReferenceFactory,
    IDataSourceReferenceFactory dataSourceReferenceFactory,
    IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
    ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
    IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider) : ICommand
{
    /// <summary>
    /// Must match a step in the resource data whose state is an unpivot state.
    /// </summary>
    public required Guid StepId { get; set; }

    public required string ColumnId { get; set; }


    public void Execute()
    {
        validationRunner.RunAndValidate(InnerExecute);
    }

    public void Revert()
    {
    }
    
    private void InnerExecute()
    {
        // First throws if no step has StepId, and the cast throws if that step's state is not an
        // UnpivotStepState.
        var stepState = (UnpivotStepState)pipelineResource.Data.Steps.First(s => s.Id == StepId);

        var pipeline = pipelineHydrater.Hydrate(pipelineResource.Data, pipelineReferenceFactory, dataSourceReferenceFactory, processScriptReferenceFactory, templateReferenceHydrater, optimizeForWarehouseReportingProvider);
        
        var columnId = new ColumnId(ColumnId!);
        // The step is hydrated separately from the same stored state and resource data, so the
        // updater gets both the whole pipeline and the unpivot step.
        var unpivotStep = unpivotStepHydrater.Hydrate(
            stepState,
            new InstanceRelationshipProviderReference(pipelineResource.Data),
            new IsParentPipelineJudge(pipelineResource.Data.Id),
            pipelineReferenceFactory);

        addUnpivotPassThroughColumnUpdater.Update(pipeline, unpivotStep, columnId);
    }
}
