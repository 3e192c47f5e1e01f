/*
 * Deletes one step from a pipeline, then may copy the loader's keys onto the pipeline keys when
 * the two no longer agree. All key checks read the pipeline as it stands after the deletion, and
 * the whole sequence runs inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DeleteStepCommand : ICommand
{
  private readonly IPipeline pipeline;
  private readonly IDeleteStepUpdater deleteStepUpdater;
  private readonly IValidationRunner validationRunner;
  private readonly ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater;
  private readonly ILoaderAndPipelineKeysAreEquivalentJudge loaderAndPipelineKeysAreEquivalentJudge;

  public DeleteStepCommand(IPipeline pipeline, IDeleteStepUpdater deleteStepUpdater, IValidationRunner validationRunner, ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater, ILoaderAndPipelineKeysAreEquivalentJudge loaderAndPipelineKeysAreEquivalentJudge)
  {
    this.pipeline = pipeline;
    this.deleteStepUpdater = deleteStepUpdater;
    this.validationRunner = validationRunner;
    this.copyLoaderKeysToPipelineKeysUpdater = copyLoaderKeysToPipelineKeysUpdater;
    this.loaderAndPipelineKeysAreEquivalentJudge = loaderAndPipelineKeysAreEquivalentJudge;
  }

  public Guid StepId { get; set; }

  public void Execute()
  {
    validationRunner.RunAndValidate(() =>
    {
      deleteStepUpdater.DeleteStep(pipeline!, StepId);

      // Keys are copied only if they differ and either a single step remains or the pipeline's
      // primary key column is missing from the schema. Example: deleting the step that produced
      // the primary key column leaves a dangling column id, so the loader keys are copied back.
      if (LoaderKeysAreDifferent)
      {
        if (NeedToSynchronizeKeys || PrimaryKeyNotFound)
          copyLoaderKeysToPipelineKeysUpdater.UpdatePipelineKeys(pipeline);
      }
    });
  }

  /// <summary>
  /// Evaluated after the deletion, so this is true when the pipeline is left with exactly one step.
  /// </summary>
  private bool NeedToSynchronizeKeys => pipeline.Steps.Count == 1;

  private bool LoaderKeysAreDifferent => !loaderAndPipelineKeysAreEquivalentJudge.AreKeysEquivalent(pipeline);

  private bool PrimaryKeyNotFound =>
    pipeline.Analytics.PrimaryKeyColumnId != null &&
    pipeline.Schema[pipeline.Analytics.PrimaryKeyColumnId] == null;

  public void Revert() => throw new NotImplementedException();
}
