/*
 * Defines a child activity for materializing a pipeline's result. It adds the pipeline's display
 * name as its only own detail, after the parent-derived details that the base class supplies.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Processing.Activities;

namespace ObmeDor.UI.Processing.Activities;

public class MaterializePipelineResultActivity(IParentActivity parent, IPipeline pipeline) : ParentedActivity(parent)
{
  private IPipeline pipeline = pipeline;


  protected override IReadOnlyList<IActivityDetail> PartialDetails => new PipelineActivityDetailsProvider(this.pipeline).Details;

  protected override string PartialName => "Materialize Pipeline Result";
}
