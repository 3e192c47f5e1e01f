/*
 * Adds an index with the given id and a default display name to the pipeline through the index
 * adder, inside the validation runner. Revert does nothing.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class AddIndexCommand : ICommand
{
  private readonly IPipeline pipeline;
  private readonly IValidationRunner validationRunner;
  private readonly IAddsIndex addsIndex;

  public AddIndexCommand(IPipeline pipeline, IValidationRunner validationRunner, IAddsIndex addsIndex)
  {
    this.pipeline = pipeline;
    this.validationRunner = validationRunner;
    this.addsIndex = addsIndex;
  }

  public PipelineIndexId? IndexId { get; set; }

  /// <summary>
  /// IndexId must be set before Execute, because the null-forgiving operator passes a null straight
  /// to AddIndex.
  /// </summary>
  public void Execute() => validationRunner.RunAndValidate(() =>
    addsIndex.AddIndex(pipeline, IndexId!, Client.PipelineResource.Indexes.IndexText.DefaultName));

  public void Revert()
  {
  }
}
