/*
 * Builds the detail rows for a model processing run: the model resource id, the model's
 * default-culture name, the process activity id and the organization id. After these comes one
 * "Model Last Published" row per published entry found for the resource. Telemetry gets the same
 * list.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Resources;
using Pelvazo.Time.Formatting;

namespace ObmeDor.UI.Processing.Activities;

public class ModelActivityDetailsProvider : IActivityDetailsProvider
{
  private IReadOnlyModel model;
  private IModelResource modelResource;
  private Guid processModelActivityId;
  private IFindPublishedModelResource findPublishedModelResource;

  public ModelActivityDetailsProvider(IReadOnlyModel model, IModelResource modelResource, Guid processModelActivityId, IFindPublishedModelResource findPublishedModelResource)
  {
    this.model = model;
    this.modelResource = modelResource;
    this.processModelActivityId = processModelActivityId;
    this.findPublishedModelResource = findPublishedModelResource;
  }

  public IReadOnlyList<IActivityDetail> Details
  {
    get
    {
      // The list is rebuilt and the published lookup queried on every read. An empty lookup leaves
      // only the four fixed rows, and each entry's creation time is formatted as ISO 8601.
      return
      [
        new ActivityDetail("Model Resource Id", modelResource.Id.ToString()),
        new ActivityDetail("Model", model.Name.Display.DefaultCultureValue),
        new ActivityDetail("Model Process Activity Id", processModelActivityId.ToString()),
        new ActivityDetail("OrganizationId", modelResource.OrganizationId.ToString()),
        .. findPublishedModelResource.GetPublishedModelResourceProperties(modelResource).Select(mr => 
        new ActivityDetail("Model Last Published", mr.Created.ToIso8601()))
      ];
    }
  }

  public IReadOnlyList<IActivityDetail> DetailsForTelemetry => Details;
}
