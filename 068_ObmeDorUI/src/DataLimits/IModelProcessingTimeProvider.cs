/*
 * Returns processing times keyed by Guid for the given published model resources.
 */
#nullable enable
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataLimits;

public interface IModelProcessingTimeProvider
{
    IDictionary<Guid, long> ModelProcessingTimes(PublishedModelResource[] publishedModelResources);
}
