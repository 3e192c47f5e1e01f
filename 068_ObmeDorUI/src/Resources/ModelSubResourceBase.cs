/*
 * Base for model sub-resources that can be published, each subclass building its own published
 * form.
 */
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Resources;

public abstract class ModelSubResourceBase<T> : ModellerResource<T>
  , IPublishableResource
{
  public abstract IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider);
}
