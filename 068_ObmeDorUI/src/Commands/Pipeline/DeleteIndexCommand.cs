/*
 * Removes the index with the given IndexId from the pipeline inside the validation runner. Revert
 * does nothing, so this command does not restore a deleted index.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Client.PipelineResource.Indexes;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class DeleteIndexCommand : ICommand
{
  private readonly IPipeline pipeline;
  private readonly IValidationRunner validationRunner;

  public DeleteIndexCommand(IPipeline pipeline, IValidationRunner validationRunner)

  {
    this.pipeline = pipeline;
    this.validationRunner = validationRunner;
  }

  /// <summary>
  /// Marked required, so callers must supply it in an object initializer when the command is
  /// created.
  /// </summary>
  public required PipelineIndexId IndexId { get; set; }

  public void Execute() => validationRunner.RunAndValidate(() =>

    pipeline.RemoveIndex(IndexId));

  public void Revert()
  {
  }
}
