/*
 * Supplies one detail row holding the pipeline's default-culture display name. The same list
 * serves telemetry, and a new list is built on each read.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing.Activities;

public class PipelineActivityDetailsProvider : IActivityDetailsProvider
{
  private IPipeline pipeline;

  public PipelineActivityDetailsProvider(IPipeline pipeline)
  {
    this.pipeline = pipeline;
  }

  public IReadOnlyList<IActivityDetail> Details
  {
    get
    {
      return new List<IActivityDetail>
      {
        new ActivityDetail("Pipeline", pipeline.Name.Display.DefaultCultureValue)
      };
    }
  }

  public IReadOnlyList<IActivityDetail> DetailsForTelemetry => Details;
}
