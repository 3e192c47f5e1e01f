/*
 * One parameterless call that returns a published model resource.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface IPublishedModelResourceProvider
{
    PublishedModelResource GetPublishedModelResource();
}
